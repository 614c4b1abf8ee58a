/*
 * Declares a managed view of a COM automation object, so .NET code can read and change its state
 * and invoke its actions through a runtime-callable wrapper. Every member is a stub that the
 * runtime forwards to the COM object, and none of them runs managed logic. Strings cross the
 * boundary as BSTRs, bools as VARIANT_BOOLs, and int and short values as they are. A failing
 * HRESULT from any call surfaces as a COMException rather than as a return value. Properties and
 * methods act on one shared object, so a value read here reflects whatever earlier calls left in
 * it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TalkStation
{
	/// <summary>
	/// ComImport with Guid makes the runtime obtain this interface from the COM object by
	/// QueryInterface on that IID. With no InterfaceType attribute the interface defaults to dual,
	/// so early-bound calls use vtable slots in declaration order. Reordering, inserting or
	/// removing a member shifts every later slot and sends calls to the wrong server function.
	/// TypeLibType only records type-library flags and does not change how calls are made.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[Guid("97A468C6-3E93-4BF1-B00D-49E093BA550E")]
	public interface CApplication___v2
	{
		/// <summary>
		/// The getter and setter share one DispId because IDispatch names a property by a single
		/// member id and tells reads from writes by invoke kind. Early-bound calls instead go to
		/// two consecutive vtable slots, getter first.
		/// </summary>
		[DispId(1745027123)]
		string ActiveSectionID
		{
			// The marshaler copies the returned BSTR into a managed string and frees the native
			// copy, so the caller owns nothing unmanaged.
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027123)]
			get;
			// The value is In only, so the server receives a BSTR copy and nothing is written back
			// into the caller's string.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027123)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// A short holds only -32768 to 32767. Assigning an int needs a cast, and in an unchecked
		/// context that cast wraps silently: 40000 becomes -25536.
		/// </summary>
		[DispId(1745027122)]
		short ActiveSectionIndex
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027122)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027122)]
			[param: In]
			set;
		}

		/// <summary>
		/// PreserveSig is not set, so the int is the method's retval and not its HRESULT. A failing
		/// HRESULT throws before any value is returned. All order numbers travel together as one
		/// BSTR, the same shape that SetOrders and NewReport take.
		/// </summary>
		[DispId(1610809396)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int AddOrders([In][MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

		/// <summary>
		/// With no MarshalAs, a bool in a COM interface marshals as a 16-bit VARIANT_BOOL, where -1
		/// means true and 0 means false.
		/// </summary>
		[DispId(1745027121)]
		bool AllowLogOff
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027121)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027121)]
			[param: In]
			set;
		}

		[DispId(1745027120)]
		bool AlwaysOnTop
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027120)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027120)]
			[param: In]
			set;
		}

		/// <summary>
		/// There is no setter, so assigning AppState fails at compile time. The int values have no
		/// named constants here, so callers compare raw numbers.
		/// </summary>
		[DispId(1745027119)]
		int AppState
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027119)]
			get;
		}

		[DispId(1745027118)]
		string AssessmentCode
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027118)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027118)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1745027117)]
		string AssessmentDescription
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027117)]
			get;
		}

		/// <summary>
		/// The Optional and DefaultParameterValue attributes let a C# caller omit arguments, and
		/// the compiler then inserts -1. AssignAttendingDlg() sends (-1, -1), and
		/// AssignAttendingDlg(100) sends (100, -1). SystemPreferenceDlg, UserAdminDlg and
		/// UserPreferenceDlg follow the same pattern.
		/// </summary>
		[DispId(1610809397)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int AssignAttendingDlg([In][Optional][DefaultParameterValue(-1)] int qLeft, [In][Optional][DefaultParameterValue(-1)] int qTop);

		[DispId(1745027115)]
		bool AutoCreateTempOrders
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027115)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027115)]
			[param: In]
			set;
		}

		[DispId(1745027114)]
		bool AutoSaveReports
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027114)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027114)]
			[param: In]
			set;
		}

		/// <summary>
		/// No argument names a report here. Like DiscardCurrentReport and SaveCurrentReport, this
		/// call acts on whichever report the object currently holds.
		/// </summary>
		[DispId(1610809400)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int CloseCurrentReport();

		[DispId(1745027113)]
		bool ContinuousReco
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027113)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027113)]
			[param: In]
			set;
		}

		/// <summary>
		/// Read-only count that is the natural upper bound for the ICD9 indexer below. The
		/// declaration does not say whether qIndex starts at 0 or 1.
		/// </summary>
		[DispId(1745027111)]
		int CountICD9s
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027111)]
			get;
		}

		[DispId(1745027110)]
		int CountOrders
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027110)]
			get;
		}

		[DispId(1745027109)]
		bool DictationMode
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027109)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027109)]
			[param: In]
			set;
		}

		[DispId(1745027108)]
		bool DigitalDictation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027108)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027108)]
			[param: In]
			set;
		}

		[DispId(1610809403)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int DiscardCurrentReport();

		[DispId(1610809404)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int EditMacros();

		/// <summary>
		/// ErrorDescription, ErrorNumber and ErrorSource are read-only. They are ordinary
		/// properties, separate from the HRESULT-to-exception path that every call here also goes
		/// through.
		/// </summary>
		[DispId(1745027107)]
		string ErrorDescription
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027107)]
			get;
		}

		[DispId(1745027106)]
		int ErrorNumber
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027106)]
			get;
		}

		[DispId(1745027105)]
		string ErrorSource
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027105)]
			get;
		}

		/// <summary>
		/// height, left, top and width can be set one by one, and each write is its own COM call.
		/// Move sets all four in one call.
		/// </summary>
		[DispId(1745027104)]
		int height
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027104)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027104)]
			[param: In]
			set;
		}

		/// <summary>
		/// IndexerName makes the metadata accessor get_ICD9 rather than get_Item, which matches the
		/// COM property name. C# callers write app[i]. C# allows only one indexer per type, so
		/// every other parameterized property below is declared as a get_ or set_ method.
		/// </summary>
		[DispId(1745027103)]
		[IndexerName("ICD9")]
		string this[[In] int qIndex]
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027103)]
			get;
		}

		[DispId(1745027100)]
		int left
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027100)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027100)]
			[param: In]
			set;
		}

		/// <summary>
		/// Omitting the argument sends false.
		/// </summary>
		[DispId(1610809406)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int LogOff([In][Optional][DefaultParameterValue(false)] bool bAutoLogoff);

		/// <summary>
		/// All three arguments are required and In only. None of them is changed by the call.
		/// </summary>
		[DispId(1610809407)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int Logon([In][MarshalAs(UnmanagedType.BStr)] string strUserID, [In][MarshalAs(UnmanagedType.BStr)] string strPassword, [In][MarshalAs(UnmanagedType.BStr)] string strServer);

		[DispId(1745027099)]
		bool Microphone
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			[param: In]
			set;
		}

		[DispId(1745027098)]
		int MonitorToShowOn
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027098)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027098)]
			[param: In]
			set;
		}

		/// <summary>
		/// Passes left, top, width and height together, in that order, as a single call.
		/// </summary>
		[DispId(1610809408)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int Move([In] int qLeft, [In] int qTop, [In] int qWidth, [In] int qHeight);

		[DispId(1610809409)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int NewReport([In][MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

		[DispId(1745027097)]
		int NumberOfXMonitors
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027097)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027097)]
			[param: In]
			set;
		}

		[DispId(1745027096)]
		int NumberOfYMonitors
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027096)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027096)]
			[param: In]
			set;
		}

		[DispId(1610809415)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int OpenReport([In][MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

		/// <summary>
		/// SpecialName with a get_ prefix declares a parameterized COM property that C# cannot
		/// write as a named indexed property, so callers invoke it as a method. There is no
		/// set_Order, so orders are read-only through this accessor.
		/// </summary>
		[DispId(1745027095)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		string get_Order([In] int qIndex);

		/// <summary>
		/// Keyed by order number rather than by position, unlike get_Order.
		/// </summary>
		[DispId(1745027094)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		string get_OrderStatus([In][MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

		[DispId(1745027093)]
		string PatientID
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027093)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027093)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1745027092)]
		string recallInterval
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027092)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027092)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1745027091)]
		string RecommendationCode
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027091)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027091)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1745027090)]
		string RecommendationDescription
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027090)]
			get;
		}

		[DispId(1745027088)]
		string ReportID
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027088)]
			get;
		}

		[DispId(1745027087)]
		int ReportState
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027087)]
			get;
		}

		[DispId(1745027086)]
		string ReportText
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027086)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027086)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1745027085)]
		string ReportTextRTF
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027085)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027085)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610809420)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SaveCurrentReport();

		[DispId(1745027083)]
		string Server
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027083)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027083)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610809425)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SetOrders([In][MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

		[DispId(1745027082)]
		bool ShowActions
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027082)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027082)]
			[param: In]
			set;
		}

		[DispId(1745027081)]
		bool ShowHeader
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027081)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027081)]
			[param: In]
			set;
		}

		/// <summary>
		/// qMode is required, while qX and qY default to 0, so ShowResultsBox(2) sends (2, 0, 0).
		/// </summary>
		[DispId(1610809426)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int ShowResultsBox([In] int qMode, [In][Optional][DefaultParameterValue(0)] int qX, [In][Optional][DefaultParameterValue(0)] int qY);

		[DispId(1745027080)]
		bool ShowTSReco
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027080)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027080)]
			[param: In]
			set;
		}

		[DispId(1745027079)]
		string Side
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027079)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027079)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1745027078)]
		string SiteCode
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027078)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027078)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610809427)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SystemPreferenceDlg([In][Optional][DefaultParameterValue(-1)] int qLeft, [In][Optional][DefaultParameterValue(-1)] int qTop);

		/// <summary>
		/// The only action that returns void. A failing HRESULT still throws.
		/// </summary>
		[DispId(1610809428)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Terminate();

		[DispId(1745027077)]
		int top
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			[param: In]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809430)]
		int UserAdminDlg([In][Optional][DefaultParameterValue(-1)] int qLeft, [In][Optional][DefaultParameterValue(-1)] int qTop);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809431)]
		int UserPreferenceDlg([In][Optional][DefaultParameterValue(-1)] int qLeft, [In][Optional][DefaultParameterValue(-1)] int qTop);

		[DispId(1610809432)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int VirtualReport([In][MarshalAs(UnmanagedType.BStr)] string strProcedures);

		[DispId(1610809433)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int VirtualAddendum([In][MarshalAs(UnmanagedType.BStr)] string strProcedures, [In][MarshalAs(UnmanagedType.BStr)] string strReportText);

		[DispId(1745027076)]
		bool Visible
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[param: In]
			set;
		}

		[DispId(1745027074)]
		string WAVFileName
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			get;
		}

		[DispId(1745027073)]
		int width
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			[param: In]
			set;
		}

		[DispId(1745027072)]
		int WindowState
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			[param: In]
			set;
		}

		/// <summary>
		/// From here on DispIds no longer fall in declaration order. That is harmless because
		/// vtable slots follow declaration order and DispIds matter only to IDispatch callers.
		/// </summary>
		[DispId(1745027163)]
		string UserID
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027163)]
			get;
		}

		/// <summary>
		/// By COM propput convention the new value is the last parameter. nAction selects the
		/// action and p1 is the value stored for it. This method shares its DispId with
		/// get_ActionEnabled, and the same pattern holds for ActionVisible.
		/// </summary>
		[DispId(1745027182)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ActionEnabled([In] short nAction, [In] bool p1);

		[DispId(1745027182)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_ActionEnabled([In] short nAction);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027181)]
		[SpecialName]
		void set_ActionVisible([In] short nAction, [In] bool p1);

		[DispId(1745027181)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_ActionVisible([In] short nAction);

		/// <summary>
		/// Both arguments are optional. Omitting them makes the compiler pass empty strings, not
		/// null, and the server receives them as BSTRs.
		/// </summary>
		[DispId(1745027180)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_AttendingID([In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strReportID, [In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strSectionID);

		[DispId(1745027179)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_Contributors([In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strReportID, [In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strSectionID);

		/// <summary>
		/// Write-only: there is no getter, so reading DefaultSectionID fails at compile time.
		/// </summary>
		[DispId(1745027177)]
		string DefaultSectionID
		{
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027177)]
			set;
		}

		[DispId(1745027176)]
		string Department
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027176)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027176)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(1610809459)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int DictationWnd();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809468)]
		int InsertMacro([In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strMacroName);

		[DispId(1610809476)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int OrderListWnd();

		/// <summary>
		/// Omitting the argument sends the format string shown in the attribute unchanged. Any
		/// other format is passed through as given.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027172)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_PatientName([In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("%patientLast%, %patientFirst%")] string strFormat);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027170)]
		[SpecialName]
		string get_ReportIDEx([In][MarshalAs(UnmanagedType.BStr)]
		[Optional][DefaultParameterValue("")] string strOrder);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809481)]
		int ReportListWnd();

		/// <summary>
		/// The setter takes its value by ref, so this pair cannot form a C# property and callers
		/// use the two methods directly. ReportSelStart follows the same pattern.
		/// </summary>
		[DispId(1745027169)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_ReportSelLength();

		/// <summary>
		/// The argument is In and Out, so the caller must pass a variable, and after the call that
		/// variable holds whatever the server wrote back. For example, with int n = 5, calling
		/// set_ReportSelLength(ref n) leaves n at the server's value, not necessarily 5.
		/// </summary>
		[DispId(1745027169)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ReportSelLength([In][Out] ref int p0);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027168)]
		[SpecialName]
		int get_ReportSelStart();

		[DispId(1745027168)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ReportSelStart([In][Out] ref int p0);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027167)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ReportStatus([In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strOrder);

		[DispId(1610809488)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SignCurrentReport([In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strPassword);

		[DispId(1610809501)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int AudioToMP3([In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strSectionID, [In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strReportID, [In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strMP3File);

		[DispId(1610809502)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int AudioToWAV([In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strSectionID, [In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strReportID, [In][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] string strWAVFile);

		/// <summary>
		/// C# lets callers of ComImport interface methods omit both the ref keyword and an optional
		/// ref argument. The compiler then creates a temporary holding "" and discards anything the
		/// server writes back to it.
		/// </summary>
		[DispId(1745027227)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_CountSections([In][Out][MarshalAs(UnmanagedType.BStr)][Optional][DefaultParameterValue("")] ref string strReportID);

		/// <summary>
		/// The flag defaults to true, so a one-argument call sends true. Callers who want false
		/// must pass it explicitly. DeleteReport below follows the same rule.
		/// </summary>
		[DispId(1610809507)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int DeleteOrder([In][MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In][Optional][DefaultParameterValue(true)] bool bDeleteReport);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809508)]
		int DeleteReport([In][MarshalAs(UnmanagedType.BStr)] string strReportID, [In][Optional][DefaultParameterValue(true)] bool bDeleteOrders);

		/// <summary>
		/// Unlike the argument-less ReportText property, this accessor takes a section id and an
		/// optional report id. get_CountSections and get_SectionID supply those ids: loop over the
		/// count, fetch each section id, then pass it here or to get_ReportTextRTFEx.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027222)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ReportTextEx([In][MarshalAs(UnmanagedType.BStr)] string strSectionID, [In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strReportID);

		[DispId(1745027221)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		string get_ReportTextRTFEx([In][MarshalAs(UnmanagedType.BStr)] string strSectionID, [In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strReportID);

		/// <summary>
		/// The declaration does not say whether qSectionNdx starts at 0 or 1. The section count
		/// from get_CountSections is the bound to check against.
		/// </summary>
		[DispId(1745027219)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		string get_SectionID([In] int qSectionNdx, [In][MarshalAs(UnmanagedType.BStr)] [Optional][DefaultParameterValue("")] string strReportID);

		[DispId(1610809547)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int SendToCorrectionist();

		[DispId(1745027278)]
		bool FocusState
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027278)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027278)]
			[param: In]
			set;
		}

		[DispId(1745027277)]
		bool IntegrationState
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027277)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027277)]
			[param: In]
			set;
		}

		[DispId(1745027276)]
		string TalkVersion
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027276)]
			get;
		}

		[DispId(1745027279)]
		bool HasTempOrder
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027279)]
			get;
		}

		[DispId(1745027280)]
		bool IMPAXStudyNavigationSync
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027280)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027280)]
			[param: In]
			set;
		}

		/// <summary>
		/// All four arguments are In and Out by ref, so each may be rewritten by the server.
		/// Callers that need the results must pass variables, while callers that omit ref through
		/// the COM rule lose any value written back. The result is a 16-bit short, not the int that
		/// most other actions here return.
		/// </summary>
		[DispId(1610809608)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		short TalkStationOperation([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In][Out] ref short nOpCode1, [In][Out] ref short nOpCode2);
	}
}
