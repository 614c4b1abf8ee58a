/*
 * Declares a managed view of a COM automation object's interface. .NET code uses it to log on and
 * off, load and manage orders and reports, read and write report text and codes, place the
 * object's window and open its dialogs. No state is held on the managed side: every property read
 * or write and every method call goes through the runtime-callable wrapper into the COM object.
 * Strings cross as BSTRs and bools as VARIANT_BOOL. The order of the declarations is part of the
 * contract and must stay as it is.
 */
namespace Interop.TalkStation
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Casting a COM object to this interface makes the runtime query it for the Guid shown; if the
    /// object does not support it, the cast throws InvalidCastException. No InterfaceType is given,
    /// so the interface is treated as dual, and early-bound calls use vtable slots in the order the
    /// members and accessors are declared. Reordering, inserting or removing a member, or swapping
    /// a get and set, shifts every later slot. FHidden only hides the interface from type-library
    /// browsers.
    /// </summary>
    [ComImport, Guid("FEEEFEF2-C20B-4AB2-83D2-BA7517C56C1B"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface CApplication___v6
    {
        /// <summary>
        /// Each accessor repeats the property's DispId, which is the number used when the object is
        /// called late-bound through IDispatch, as with dynamic. A set allocates a BSTR from the
        /// managed string for the call, and a get turns the returned BSTR back into a managed
        /// string.
        /// </summary>
        [DispId(0x68030033)]
        string ActiveSectionID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030033)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030033)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// The index is 16-bit, so a value outside -32768 to 32767 cannot be assigned without an
        /// explicit narrowing cast.
        /// </summary>
        [DispId(0x68030032)]
        short ActiveSectionIndex { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030032)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030032)] [param: In] set; }

        /// <summary>
        /// The interface does not use PreserveSig, so the int here is the COM method's return value
        /// and not its HRESULT. A failing HRESULT surfaces as an exception, such as COMException,
        /// instead of as a return value. The same holds for every method below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030034)]
        int AddOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        /// <summary>
        /// A bool in a COM interface marshals as a 16-bit VARIANT_BOOL, so true and false are
        /// converted on each call.
        /// </summary>
        [DispId(0x68030031)]
        bool AllowLogOff { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030031)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030031)] [param: In] set; }

        [DispId(0x68030030)]
        bool AlwaysOnTop { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030030)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030030)] [param: In] set; }

        /// <summary>
        /// There is no setter, so assigning AppState from managed code is a compile-time error; any
        /// change can only come from the COM object.
        /// </summary>
        [DispId(0x6803002f)]
        int AppState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002f)] get; }

        [DispId(0x6803002e)]
        string AssessmentCode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002e)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x6803002d)]
        string AssessmentDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002d)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Both coordinates are optional, and a C# caller that omits them passes -1 for each. The
        /// managed side passes whatever it gets and leaves the meaning to the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030035)]
        int AssignAttendingDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [DispId(0x6803002b)]
        bool AutoCreateTempOrders { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002b)] [param: In] set; }

        [DispId(0x6803002a)]
        bool AutoSaveReports { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002a)] [param: In] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030038)]
        int CloseCurrentReport();

        [DispId(0x68030029)]
        bool ContinuousReco { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030029)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030029)] [param: In] set; }

        /// <summary>
        /// This count and the ICD9 indexer are separate calls, so each read reflects the COM
        /// object's state at that moment.
        /// </summary>
        [DispId(0x68030027)]
        int CountICD9s { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030027)] get; }

        [DispId(0x68030026)]
        int CountOrders { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030026)] get; }

        [DispId(0x68030025)]
        bool DictationMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030025)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030025)] [param: In] set; }

        [DispId(0x68030024)]
        bool DigitalDictation { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030024)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030024)] [param: In] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003b)]
        int DiscardCurrentReport();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003c)]
        int EditMacros();

        /// <summary>
        /// ErrorDescription, ErrorNumber and ErrorSource are read-only. Nothing on the managed side
        /// sets or clears them.
        /// </summary>
        [DispId(0x68030023)]
        string ErrorDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030023)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x68030022)]
        int ErrorNumber { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030022)] get; }

        [DispId(0x68030021)]
        string ErrorSource { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030021)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The lowercase names height, left, top and width are the members' real names, and callers
        /// must use them exactly.
        /// </summary>
        [DispId(0x68030020)]
        int height { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030020)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030020)] [param: In] set; }

        /// <summary>
        /// IndexerName makes this the type's single C# indexer, read as obj[qIndex] and named ICD9
        /// for other .NET languages. There is no setter. Nothing here checks qIndex against
        /// CountICD9s, so what an out-of-range index does is up to the COM object.
        /// </summary>
        [IndexerName("ICD9")]
        [DispId(0x6803001f)]
        string this[[In] int qIndex] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001f)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x6803001c)]
        int left { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001c)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001c)] [param: In] set; }

        /// <summary>
        /// Omitting the argument passes false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003e)]
        int LogOff([In, Optional, DefaultParameterValue(false)] bool bAutoLogoff);

        /// <summary>
        /// All three strings are required and none has a default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003f)]
        int Logon([In, MarshalAs(UnmanagedType.BStr)] string strUserID, [In, MarshalAs(UnmanagedType.BStr)] string strPassword, [In, MarshalAs(UnmanagedType.BStr)] string strServer);

        [DispId(0x6803001b)]
        bool Microphone { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001b)] [param: In] set; }

        [DispId(0x6803001a)]
        int MonitorToShowOn { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001a)] [param: In] set; }

        /// <summary>
        /// Unlike the dialog methods, all four values must be given, because none is optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030040)]
        int Move([In] int qLeft, [In] int qTop, [In] int qWidth, [In] int qHeight);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030041)]
        int NewReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(0x68030019)]
        int NumberOfXMonitors { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030019)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030019)] [param: In] set; }

        [DispId(0x68030018)]
        int NumberOfYMonitors { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030018)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030018)] [param: In] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030047)]
        int OpenReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        /// <summary>
        /// A C# type can have only one indexer, and ICD9 already holds it. So this property, which
        /// takes an argument, appears as a plain method and is called as get_Order(i).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030017)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_Order([In] int qIndex);

        /// <summary>
        /// The key is an order-number string instead of an index, but it works like get_Order: a
        /// parameterized get called directly as a method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030016)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_OrderStatus([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        [DispId(0x68030015)]
        string PatientID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030015)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030015)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030014)]
        string recallInterval { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030014)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030014)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030013)]
        string RecommendationCode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030013)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030013)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030012)]
        string RecommendationDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030012)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x68030010)]
        string ReportID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030010)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x6803000f)]
        int ReportState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000f)] get; }

        [DispId(0x6803000e)]
        string ReportText { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000e)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x6803000d)]
        string ReportTextRTF { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000d)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000d)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004c)]
        int SaveCurrentReport();

        [DispId(0x6803000b)]
        string Server { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000b)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030051)]
        int SetOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(0x6803000a)]
        bool ShowActions { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)] [param: In] set; }

        [DispId(0x68030009)]
        bool ShowHeader { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030009)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030009)] [param: In] set; }

        /// <summary>
        /// qMode is required. qX and qY default to 0 when omitted, unlike the -1 default the dialog
        /// methods use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030052)]
        int ShowResultsBox([In] int qMode, [In, Optional, DefaultParameterValue(0)] int qX, [In, Optional, DefaultParameterValue(0)] int qY);

        [DispId(0x68030008)]
        bool ShowTSReco { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030008)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030008)] [param: In] set; }

        [DispId(0x68030007)]
        string Side { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030007)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030007)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030006)]
        string SiteCode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030006)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030006)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030053)]
        int SystemPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        /// <summary>
        /// Terminate is the only method returning void, so it returns no value, although a failing
        /// HRESULT still throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030054)]
        void Terminate();

        [DispId(0x68030005)]
        int top { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)] [param: In] set; }

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030056)]
        int UserAdminDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030057)]
        int UserPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        /// <summary>
        /// VirtualReport takes one procedures string, while VirtualAddendum also takes report text
        /// as a second required string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030058)]
        int VirtualReport([In, MarshalAs(UnmanagedType.BStr)] string strProcedures);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030059)]
        int VirtualAddendum([In, MarshalAs(UnmanagedType.BStr)] string strProcedures, [In, MarshalAs(UnmanagedType.BStr)] string strReportText);

        [DispId(0x68030004)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] [param: In] set; }

        [DispId(0x68030002)]
        string WAVFileName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x68030001)]
        int width { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [param: In] set; }

        [DispId(0x68030000)]
        int WindowState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [param: In] set; }

        /// <summary>
        /// UserID is read-only here and is separate from the strUserID passed to Logon.
        /// </summary>
        [DispId(0x6803005b)]
        string UserID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005b)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// set_ActionEnabled and get_ActionEnabled share one DispId and together form a single
        /// property indexed by nAction. The value to write is the second argument, p1, so enabling
        /// an action is set_ActionEnabled(n, true).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803006e)]
        void set_ActionEnabled([In] short nAction, [In] bool p1);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803006e)]
        bool get_ActionEnabled([In] short nAction);
        /// <summary>
        /// This pair works like ActionEnabled, with its own DispId. It is keyed by the same short
        /// action number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803006d)]
        void set_ActionVisible([In] short nAction, [In] bool p1);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803006d)]
        bool get_ActionVisible([In] short nAction);
        /// <summary>
        /// Both arguments default to an empty string when omitted, so get_AttendingID() sends two
        /// empty BSTRs. The order is report ID and then section ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803006c)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_AttendingID([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803006b)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_Contributors([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID);

        /// <summary>
        /// DefaultSectionID has only a setter, so reading it from managed code does not compile.
        /// </summary>
        [DispId(0x68030069)]
        string DefaultSectionID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030069)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030068)]
        string Department { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030068)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030068)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// DictationWnd, OrderListWnd and ReportListWnd take no arguments, and each returns an int
        /// from the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030073)]
        int DictationWnd();
        /// <summary>
        /// Omitting the macro name passes an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003007c)]
        int InsertMacro([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strMacroName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030084)]
        int OrderListWnd();
        /// <summary>
        /// When no format is given, the string %patientLast%, %patientFirst% is sent as strFormat.
        /// A caller can pass a different pattern in its place.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030064)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_PatientName([In, Optional, DefaultParameterValue("%patientLast%, %patientFirst%"), MarshalAs(UnmanagedType.BStr)] string strFormat);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030062)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportIDEx([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strOrder);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030089)]
        int ReportListWnd();
        /// <summary>
        /// The selection getters return the value directly, but the matching setters take it by
        /// reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030061)]
        int get_ReportSelLength();
        /// <summary>
        /// Because p0 is ref and marshaled in and out, the caller must pass a variable and not a
        /// literal, such as int n = 5; set_ReportSelLength(ref n). The COM object may write a new
        /// value back into n.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030061)]
        void set_ReportSelLength([In, Out] ref int p0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030060)]
        int get_ReportSelStart();
        /// <summary>
        /// This works the same way as set_ReportSelLength. The start value is passed by reference
        /// and may come back changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030060)]
        void set_ReportSelStart([In, Out] ref int p0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005f)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportStatus([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strOrder);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030090)]
        int SignCurrentReport([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strPassword);
        /// <summary>
        /// All three strings are optional. Here section ID comes before report ID, the reverse of
        /// get_AttendingID and get_Contributors. A positional call that reuses arguments from those
        /// methods swaps the two IDs, and named arguments avoid this.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003009d)]
        int AudioToMP3([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strMP3File);
        /// <summary>
        /// This has the same parameter order as AudioToMP3: section ID, report ID, then the output
        /// file path, each defaulting to empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003009e)]
        int AudioToWAV([In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strWAVFile);
        /// <summary>
        /// The report ID is passed by reference and in both directions, so the COM object can
        /// replace the caller's string. When omitted, an empty string is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803009b)]
        int get_CountSections([In, Out, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] ref string strReportID);
        /// <summary>
        /// The second argument defaults to true, so DeleteOrder(n) is the same call as
        /// DeleteOrder(n, true).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x600300a3)]
        int DeleteOrder([In, MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In, Optional, DefaultParameterValue(true)] bool bDeleteReport);
        /// <summary>
        /// This mirrors DeleteOrder: the flag defaults to true when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x600300a4)]
        int DeleteReport([In, MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(true)] bool bDeleteOrders);
        /// <summary>
        /// Unlike the audio methods, strSectionID here is required and comes first, while
        /// strReportID is optional and defaults to an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030096)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportTextEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030095)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_ReportTextRTFEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);
        /// <summary>
        /// The section index is a required int, and the report ID defaults to an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030093)] [return: MarshalAs(UnmanagedType.BStr)]
        string get_SectionID([In] int qSectionNdx, [In, Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] string strReportID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x600300cb)]
        int SendToCorrectionist();

        [DispId(0x680300ce)]
        bool FocusState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300ce)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300ce)] [param: In] set; }

        [DispId(0x680300cd)]
        bool IntegrationState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300cd)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300cd)] [param: In] set; }

        [DispId(0x680300cc)]
        string TalkVersion { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300cc)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x680300cf)]
        bool HasTempOrder { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300cf)] get; }

        [DispId(0x680300d0)]
        bool IMPAXStudyNavigationSync { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300d0)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x680300d0)] [param: In] set; }

        /// <summary>
        /// All four arguments are ref and marshaled in and out, so the caller must pass variables,
        /// and any of them may hold new values when the call returns. The result is a 16-bit short,
        /// unlike the int most other methods return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030108)]
        short TalkStationOperation([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In, Out] ref short nOpCode1, [In, Out] ref short nOpCode2);
    }
}
