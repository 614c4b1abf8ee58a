/*
 * Declares a COM interface through which .NET code drives an external application object, with
 * members for logon, reports, orders, report sections, audio export, window placement and dialogs.
 * Every member is implemented by the COM server. Nothing is stored on the .NET side, so each
 * property read or write is a call across the boundary. Early-bound calls go through the
 * interface's vtable in declaration order, and the DispId attributes give the same members their
 * IDispatch identifiers for late-bound callers. Strings cross as BSTRs. Because PreserveSig is
 * never applied, a failing HRESULT surfaces as an exception and an int return is the server's
 * retval.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Interop.TalkStation
{
    /// <summary>
    /// ComImport tells the runtime that the implementation comes from a COM object. Casting such an
    /// object to this interface calls QueryInterface with this Guid and throws InvalidCastException
    /// if the object does not support it. With no InterfaceType attribute the interface is treated
    /// as dual, so the vtable follows member order exactly. Reordering, inserting or removing
    /// members would send calls to the wrong server method.
    /// </summary>
    [ComImport, Guid("F951277B-4385-4BA9-97BA-2964EAC73D97")]
    [TypeLibType((short)16)]
    public interface CApplication___v3
    {
        /// <summary>
        /// The getter and setter share one DispId, so late-bound callers see one property. The
        /// string is marshalled as a BSTR in both directions, and the managed string is converted
        /// on every access.
        /// </summary>
        [DispId(1745027123)]
        string ActiveSectionID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027123)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027123)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Declared as short, so C# needs an explicit cast to assign an int. An unchecked cast
        /// wraps: (short)40000 arrives at the server as -25536.
        /// </summary>
        [DispId(1745027122)]
        short ActiveSectionIndex
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027122)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027122)]
            [param: In]
            set;
        }

        /// <summary>
        /// The int is the server's retval rather than the HRESULT. A failing HRESULT is thrown as a
        /// COMException, so no value is returned in that case. Every order number for the call
        /// travels in this one BSTR argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809396)]
        int AddOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        /// <summary>
        /// The bool is marshalled by the runtime's default rules for this interface, and the value
        /// is passed through to the server unchanged.
        /// </summary>
        [DispId(1745027121)]
        bool AllowLogOff
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027121)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027121)]
            [param: In]
            set;
        }

        [DispId(1745027120)]
        bool AlwaysOnTop
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027120)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027120)]
            [param: In]
            set;
        }

        /// <summary>
        /// Read-only: no setter is declared, so an assignment does not compile. The int is passed
        /// through from the server, and its values are not defined by this interface.
        /// </summary>
        [DispId(1745027119)]
        int AppState
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027119)]
            get;
        }

        /// <summary>
        /// AssessmentCode can be read and written, while AssessmentDescription below is get-only.
        /// Writing the code therefore goes through this property alone.
        /// </summary>
        [DispId(1745027118)]
        string AssessmentCode
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027118)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027118)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027117)]
        string AssessmentDescription
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027117)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Optional with DefaultParameterValue lets C# callers omit qLeft and qTop, and the
        /// compiler then inserts -1 for each. AssignAttendingDlg() reaches the server as (-1, -1),
        /// and AssignAttendingDlg(200) as (200, -1).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809397)]
        int AssignAttendingDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [DispId(1745027115)]
        bool AutoCreateTempOrders
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027115)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027115)]
            [param: In]
            set;
        }

        [DispId(1745027114)]
        bool AutoSaveReports
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027114)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027114)]
            [param: In]
            set;
        }

        /// <summary>
        /// Takes no arguments and acts on whatever report the server treats as current. The int
        /// result is the server's retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809400)]
        int CloseCurrentReport();

        [DispId(1745027113)]
        bool ContinuousReco
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027113)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027113)]
            [param: In]
            set;
        }

        /// <summary>
        /// Read-only count that pairs with the ICD9 indexer below. This interface does not check an
        /// index against the count, so out-of-range indexes are handled by the server and may come
        /// back as a COMException.
        /// </summary>
        [DispId(1745027111)]
        int CountICD9s
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027111)]
            get;
        }

        /// <summary>
        /// Read-only count that pairs with get_Order, which takes an int index in the same way the
        /// ICD9 indexer does.
        /// </summary>
        [DispId(1745027110)]
        int CountOrders
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027110)]
            get;
        }

        [DispId(1745027109)]
        bool DictationMode
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027109)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027109)]
            [param: In]
            set;
        }

        [DispId(1745027108)]
        bool DigitalDictation
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027108)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027108)]
            [param: In]
            set;
        }

        /// <summary>
        /// Like CloseCurrentReport and SaveCurrentReport, this takes no arguments. The three are
        /// separate vtable slots, so their relative order must stay as declared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809403)]
        int DiscardCurrentReport();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809404)]
        int EditMacros();

        /// <summary>
        /// ErrorDescription, ErrorNumber and ErrorSource are all get-only. Reading them is an
        /// ordinary server call, separate from any COMException thrown by a failing call.
        /// </summary>
        [DispId(1745027107)]
        string ErrorDescription
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027107)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027106)]
        int ErrorNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027106)]
            get;
        }

        [DispId(1745027105)]
        string ErrorSource
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027105)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// height, left, top and width are separate properties, so assigning all four makes four
        /// cross-boundary calls, whereas Move passes all four values in one call.
        /// </summary>
        [DispId(1745027104)]
        int height
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027104)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027104)]
            [param: In]
            set;
        }

        /// <summary>
        /// IndexerName gives this indexer the metadata name ICD9 instead of Item, while C# callers
        /// still write app[i]. It is get-only, so app[i] = value does not compile.
        /// </summary>
        [IndexerName("ICD9"), DispId(1745027103)]
        string this[[In] int qIndex]
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027103)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027100)]
        int left
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027100)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027100)]
            [param: In]
            set;
        }

        /// <summary>
        /// LogOff() with no argument passes false for bAutoLogoff.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809406)]
        int LogOff([In, Optional, DefaultParameterValue(false)] bool bAutoLogoff);

        /// <summary>
        /// All three arguments are required and have no defaults. Each is marshalled as a separate
        /// BSTR in the order user ID, password, server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809407)]
        int Logon([In, MarshalAs(UnmanagedType.BStr)] string strUserID, [In, MarshalAs(UnmanagedType.BStr)] string strPassword, [In, MarshalAs(UnmanagedType.BStr)] string strServer);

        [DispId(1745027099)]
        bool Microphone
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027099)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027099)]
            [param: In]
            set;
        }

        /// <summary>
        /// The int is passed to the server unchanged. NumberOfXMonitors and NumberOfYMonitors below
        /// are separate read/write ints and are not cross-checked against this value here.
        /// </summary>
        [DispId(1745027098)]
        int MonitorToShowOn
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027098)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027098)]
            [param: In]
            set;
        }

        /// <summary>
        /// All four values are required. They are sent in the order left, top, width, height, which
        /// differs from the qLeft, qTop pairs taken by the dialog methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809408)]
        int Move([In] int qLeft, [In] int qTop, [In] int qWidth, [In] int qHeight);

        /// <summary>
        /// NewReport and OpenReport each take one BSTR, but NewReport's argument is named for
        /// several order numbers and OpenReport's for one. Their slots are distinct even though the
        /// signatures look alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809409)]
        int NewReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(1745027097)]
        int NumberOfXMonitors
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027097)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027097)]
            [param: In]
            set;
        }

        [DispId(1745027096)]
        int NumberOfYMonitors
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027096)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027096)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809415)]
        int OpenReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        /// <summary>
        /// SpecialName get_ and set_ methods express parameterized properties, which C# cannot
        /// declare except as an indexer. C# callers must call them as methods, for example
        /// get_Order(i).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027095)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Order([In] int qIndex);

        /// <summary>
        /// Keyed by an order number string rather than an index, so it can be called without first
        /// reading CountOrders.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027094)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_OrderStatus([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        [DispId(1745027093)]
        string PatientID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027093)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027093)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027092)]
        string recallInterval
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027092)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027092)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027091)]
        string RecommendationCode
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027091)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027091)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027090)]
        string RecommendationDescription
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027090)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Read-only. A different report's ID can be read through get_ReportIDEx, which takes an
        /// order argument.
        /// </summary>
        [DispId(1745027088)]
        string ReportID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027088)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027087)]
        int ReportState
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027087)]
            get;
        }

        /// <summary>
        /// ReportText and ReportTextRTF are independent properties with their own DispIds. Each
        /// read or write transfers the whole string as one BSTR.
        /// </summary>
        [DispId(1745027086)]
        string ReportText
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027086)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027086)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027085)]
        string ReportTextRTF
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027085)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027085)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Has no argument for a target report, unlike DeleteReport, which takes a report ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809420)]
        int SaveCurrentReport();

        [DispId(1745027083)]
        string Server
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027083)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027083)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Has the same signature as AddOrders and differs only in its slot and DispId. Swapping
        /// the two declarations would make each name call the other's server method with no compile
        /// error.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809425)]
        int SetOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(1745027082)]
        bool ShowActions
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027082)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027082)]
            [param: In]
            set;
        }

        [DispId(1745027081)]
        bool ShowHeader
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027081)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027081)]
            [param: In]
            set;
        }

        /// <summary>
        /// qMode is required and qX and qY default to 0. ShowResultsBox(m) is sent as (m, 0, 0),
        /// not with the -1 defaults that the dialog methods use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809426)]
        int ShowResultsBox([In] int qMode, [In, Optional, DefaultParameterValue(0)] int qX, [In, Optional, DefaultParameterValue(0)] int qY);

        [DispId(1745027080)]
        bool ShowTSReco
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027080)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027080)]
            [param: In]
            set;
        }

        [DispId(1745027079)]
        string Side
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027079)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027079)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027078)]
        string SiteCode
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027078)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027078)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Omitted coordinates are sent as -1, the same convention as AssignAttendingDlg,
        /// UserAdminDlg and UserPreferenceDlg.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809427)]
        int SystemPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        /// <summary>
        /// Declared void, so any server result is discarded and only a failing HRESULT is visible,
        /// as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809428)]
        void Terminate();

        [DispId(1745027077)]
        int top
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027077)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027077)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809430)]
        int UserAdminDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809431)]
        int UserPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        /// <summary>
        /// VirtualReport takes only the procedures string, while VirtualAddendum below also takes
        /// report text. Both return the server's int retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809432)]
        int VirtualReport([In, MarshalAs(UnmanagedType.BStr)] string strProcedures);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809433)]
        int VirtualAddendum([In, MarshalAs(UnmanagedType.BStr)] string strProcedures, [In, MarshalAs(UnmanagedType.BStr)] string strReportText);

        [DispId(1745027076)]
        bool Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027076)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027076)]
            [param: In]
            set;
        }

        /// <summary>
        /// Get-only. The file name comes from the server, and AudioToWAV takes its own target file
        /// argument instead of using this value.
        /// </summary>
        [DispId(1745027074)]
        string WAVFileName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027074)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027073)]
        int width
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027073)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027073)]
            [param: In]
            set;
        }

        /// <summary>
        /// The int is passed straight through, and its meaning is set by the server, not by this
        /// interface.
        /// </summary>
        [DispId(1745027072)]
        int WindowState
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027072)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027072)]
            [param: In]
            set;
        }

        [DispId(1745027163)]
        string UserID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027163)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// set_ActionEnabled and get_ActionEnabled share one DispId and form one parameterized
        /// property keyed by nAction. The setter takes the key first and the new value last, in p1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027182)]
        void set_ActionEnabled([In] short nAction, [In] bool p1);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027182)]
        bool get_ActionEnabled([In] short nAction);

        /// <summary>
        /// Same pattern as ActionEnabled under its own DispId. Visibility and enabled state are
        /// therefore read and written through separate calls for the same nAction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027181)]
        void set_ActionVisible([In] short nAction, [In] bool p1);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027181)]
        bool get_ActionVisible([In] short nAction);

        /// <summary>
        /// Both arguments default to "" when omitted. Note the order: report ID first, then section
        /// ID, which is the reverse of AudioToMP3, AudioToWAV and get_ReportTextEx.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027180)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_AttendingID([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027179)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Contributors([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID);

        /// <summary>
        /// Write-only: only a setter is declared, so reading DefaultSectionID from C# does not
        /// compile.
        /// </summary>
        [DispId(1745027177)]
        string DefaultSectionID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027177)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027176)]
        string Department
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027176)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027176)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809459)]
        int DictationWnd();

        /// <summary>
        /// InsertMacro() sends an empty string for strMacroName.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809468)]
        int InsertMacro([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strMacroName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809476)]
        int OrderListWnd();

        /// <summary>
        /// Omitting strFormat sends the literal "%patientLast%, %patientFirst%". Callers that pass
        /// their own string replace that default entirely.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027172)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_PatientName([In, Optional, DefaultParameterValue("%patientLast%, %patientFirst%"), MarshalAs(UnmanagedType.BStr)] string strFormat);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027170)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportIDEx([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strOrder);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809481)]
        int ReportListWnd();

        /// <summary>
        /// The getter and setter share one DispId. The setter takes its value by ref with In and
        /// Out, so callers must pass a variable and the server may write back into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027169)]
        int get_ReportSelLength();

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027169)]
        void set_ReportSelLength([In, Out] ref int p0);

        /// <summary>
        /// Same pattern as ReportSelLength under its own DispId. Setting start and length together
        /// takes two separate calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027168)]
        int get_ReportSelStart();

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027168)]
        void set_ReportSelStart([In, Out] ref int p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027167)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportStatus([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strOrder);

        /// <summary>
        /// SignCurrentReport() sends an empty string as strPassword.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809488)]
        int SignCurrentReport([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strPassword);

        /// <summary>
        /// All three arguments are optional and are taken in the order section ID, report ID,
        /// output file. Positional calls must follow this order, not the report-then-section order
        /// of get_AttendingID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809501)]
        int AudioToMP3([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strMP3File);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809502)]
        int AudioToWAV([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strWAVFile);

        /// <summary>
        /// The report ID is passed by ref with In and Out, so the server can replace the caller's
        /// string. C# lets callers omit ref arguments only on ComImport interface members. In that
        /// case the compiler passes a temporary that starts as "" and discards any value written
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027227)]
        int get_CountSections([In, Out, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] ref string strReportID);

        /// <summary>
        /// Omitting bDeleteReport passes true, so DeleteOrder(n) is sent as (n, true). DeleteReport
        /// below uses the same default for bDeleteOrders.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809507)]
        int DeleteOrder([In, MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In, Optional, DefaultParameterValue(true)] bool bDeleteReport);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809508)]
        int DeleteReport([In, MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(true)] bool bDeleteOrders);

        /// <summary>
        /// strSectionID is required and strReportID defaults to "". get_ReportTextRTFEx below has
        /// the identical parameter list.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027222)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportTextEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027221)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportTextRTFEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);

        /// <summary>
        /// Takes a section index, which pairs with get_CountSections, followed by an optional
        /// report ID that defaults to "".
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027219)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_SectionID([In] int qSectionNdx, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809547)]
        int SendToCorrectionist();

        /// <summary>
        /// FocusState and IntegrationState are plain read/write bools passed to and from the server
        /// unchanged.
        /// </summary>
        [DispId(1745027278)]
        bool FocusState
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027278)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027278)]
            [param: In]
            set;
        }

        [DispId(1745027277)]
        bool IntegrationState
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027277)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027277)]
            [param: In]
            set;
        }

        /// <summary>
        /// Get-only string read from the server on each access.
        /// </summary>
        [DispId(1745027276)]
        string TalkVersion
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027276)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Get-only. Unlike AutoCreateTempOrders above, it cannot be assigned.
        /// </summary>
        [DispId(1745027279)]
        bool HasTempOrder
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027279)]
            get;
        }

        /// <summary>
        /// Read/write bool with its own DispId, passed through unchanged.
        /// </summary>
        [DispId(1745027280)]
        bool IMPAXStudyNavigationSync
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027280)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027280)]
            [param: In]
            set;
        }

        /// <summary>
        /// All four arguments are ref with In and Out, so each is sent to the server and copied
        /// back after the call. Callers must supply variables, and the short result is the server's
        /// retval.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809608)]
        short TalkStationOperation([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In, Out] ref short nOpCode1, [In, Out] ref short nOpCode2);
    }
}
