/*
 * Declares a managed view of a COM automation interface so .NET code can drive an external
 * application: window placement and display options, user logon and logoff, opening, creating,
 * saving, signing and discarding reports, listing orders and sections, and exporting audio. The
 * runtime binds every member to the COM object, and the interface declares no fields, so no state
 * is kept on the .NET side. Callers first obtain an object that implements this interface and then
 * call through it. Where get_X and set_X methods appear in pairs, they share one DispId and
 * together stand for a single COM property that takes arguments, which C# cannot declare except as
 * an indexer.
 */
namespace Interop.TalkStation
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ComImport means the runtime supplies the implementation by querying the COM object for the
    /// interface id in the Guid attribute; casting an object that does not expose that id throws
    /// InvalidCastException. With no InterfaceType attribute, the interface is treated as dual, so
    /// early-bound calls go through the vtable in declaration order. Adding, removing or reordering
    /// members shifts every later slot and sends calls to the wrong native method, even though each
    /// DispId still names the right member for late-bound callers.
    /// </summary>
    [ComImport, Guid("5854828A-8F9A-402D-8667-179C4E6CB1ED"), TypeLibType((short) 0x10)]
    public interface CApplication___v5
    {
        /// <summary>
        /// The getter and setter carry the same DispId as the property, which is how a COM property
        /// get and put are paired. The string crosses the boundary as a BSTR that the marshaller
        /// allocates and frees, so the caller sees an ordinary managed string.
        /// </summary>
        [DispId(0x68030033)]
        string ActiveSectionID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030033)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030033)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Declared as short, so it maps to a 16-bit value on the COM side; values outside -32768
        /// to 32767 cannot be passed.
        /// </summary>
        [DispId(0x68030032)]
        short ActiveSectionIndex { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030032)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030032)] [param: In] set; }

        /// <summary>
        /// The methods here are not marked PreserveSig, so the int returned is the COM method's out
        /// value and not its HRESULT. A failing HRESULT surfaces as a COMException, or as a mapped
        /// .NET exception, rather than as a return code.
        /// </summary>
        [DispId(0x60030034)]
        int AddOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(0x68030031)]
        bool AllowLogOff { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030031)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030031)] [param: In] set; }

        [DispId(0x68030030)]
        bool AlwaysOnTop { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030030)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030030)] [param: In] set; }

        /// <summary>
        /// Read-only: only a getter is declared, so assigning to it does not compile even if the
        /// COM object would accept a put.
        /// </summary>
        [DispId(0x6803002f)]
        int AppState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002f)] get; }

        [DispId(0x6803002e)]
        string AssessmentCode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002e)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002e)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x6803002d)]
        string AssessmentDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002d)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Both coordinates are optional. When omitted, DefaultParameterValue sends -1, so the COM
        /// side receives -1 whether the caller left the argument out or passed -1 explicitly.
        /// </summary>
        [DispId(0x60030035)]
        int AssignAttendingDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [DispId(0x6803002b)]
        bool AutoCreateTempOrders { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002b)] [param: In] set; }

        [DispId(0x6803002a)]
        bool AutoSaveReports { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002a)] [param: In] set; }

        /// <summary>
        /// Takes no arguments, so which report it acts on has to come from state held by the COM
        /// object, such as a report opened or created by an earlier call.
        /// </summary>
        [DispId(0x60030038)]
        int CloseCurrentReport();

        [DispId(0x68030029)]
        bool ContinuousReco { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030029)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030029)] [param: In] set; }

        [DispId(0x68030027)]
        int CountICD9s { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030027)] get; }

        [DispId(0x68030026)]
        int CountOrders { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030026)] get; }

        [DispId(0x68030025)]
        bool DictationMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030025)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030025)] [param: In] set; }

        [DispId(0x68030024)]
        bool DigitalDictation { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030024)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030024)] [param: In] set; }

        [DispId(0x6003003b)]
        int DiscardCurrentReport();

        [DispId(0x6003003c)]
        int EditMacros();

        [DispId(0x68030023)]
        string ErrorDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030023)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x68030022)]
        int ErrorNumber { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030022)] get; }

        [DispId(0x68030021)]
        string ErrorSource { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030021)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// height, left, top and width are separate int properties, so setting all four takes four
        /// COM calls, while Move passes the same four values in one call.
        /// </summary>
        [DispId(0x68030020)]
        int height { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030020)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030020)] [param: In] set; }

        /// <summary>
        /// IndexerName gives the C# indexer the name ICD9. C# callers write obj[i], while the COM
        /// side and other languages see a parameterised ICD9 property. Only a getter is declared,
        /// so entries cannot be assigned through it.
        /// </summary>
        [DispId(0x6803001f), IndexerName("ICD9")]
        string this[[In] int qIndex] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001f)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x6803001c)]
        int left { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001c)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001c)] [param: In] set; }

        /// <summary>
        /// bAutoLogoff is sent as false when the caller omits it.
        /// </summary>
        [DispId(0x6003003e)]
        int LogOff([In, Optional, DefaultParameterValue(false)] bool bAutoLogoff);

        /// <summary>
        /// All three arguments are required and have no defaults. A null managed string is
        /// marshalled as a null BSTR rather than being rejected on the .NET side.
        /// </summary>
        [DispId(0x6003003f)]
        int Logon([In, MarshalAs(UnmanagedType.BStr)] string strUserID, [In, MarshalAs(UnmanagedType.BStr)] string strPassword, [In, MarshalAs(UnmanagedType.BStr)] string strServer);

        [DispId(0x6803001b)]
        bool Microphone { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001b)] [param: In] set; }

        [DispId(0x6803001a)]
        int MonitorToShowOn { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803001a)] [param: In] set; }

        /// <summary>
        /// Sets position and size in one call, with all four values required, instead of four
        /// separate property puts through left, top, width and height.
        /// </summary>
        [DispId(0x60030040)]
        int Move([In] int qLeft, [In] int qTop, [In] int qWidth, [In] int qHeight);

        [DispId(0x60030041)]
        int NewReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(0x68030019)]
        int NumberOfXMonitors { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030019)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030019)] [param: In] set; }

        [DispId(0x68030018)]
        int NumberOfYMonitors { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030018)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030018)] [param: In] set; }

        [DispId(0x60030047)]
        int OpenReport([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        /// <summary>
        /// A parameterised COM property get, exposed as a method because C# cannot declare a
        /// property with arguments other than an indexer; the return attribute marshals the result
        /// back as a BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030017)]
        string get_Order([In] int qIndex);
        /// <summary>
        /// Same pattern as get_Order, but keyed by an order number string instead of an int index.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030016)]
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

        [DispId(0x6003004c)]
        int SaveCurrentReport();

        [DispId(0x6803000b)]
        string Server { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000b)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000b)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x60030051)]
        int SetOrders([In, MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(0x6803000a)]
        bool ShowActions { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)] [param: In] set; }

        [DispId(0x68030009)]
        bool ShowHeader { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030009)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030009)] [param: In] set; }

        /// <summary>
        /// qMode is required, while qX and qY are sent as 0 when omitted, unlike the dialog
        /// methods, whose position arguments default to -1.
        /// </summary>
        [DispId(0x60030052)]
        int ShowResultsBox([In] int qMode, [In, Optional, DefaultParameterValue(0)] int qX, [In, Optional, DefaultParameterValue(0)] int qY);

        [DispId(0x68030008)]
        bool ShowTSReco { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030008)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030008)] [param: In] set; }

        [DispId(0x68030007)]
        string Side { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030007)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030007)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030006)]
        string SiteCode { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030006)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030006)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Takes the same optional pair as AssignAttendingDlg, as do UserAdminDlg and
        /// UserPreferenceDlg; each coordinate is sent as -1 when left out.
        /// </summary>
        [DispId(0x60030053)]
        int SystemPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        /// <summary>
        /// Returns void, so a failing HRESULT, raised as an exception, is the only way the caller
        /// learns of a failure.
        /// </summary>
        [DispId(0x60030054)]
        void Terminate();

        [DispId(0x68030005)]
        int top { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)] [param: In] set; }

        [DispId(0x60030056)]
        int UserAdminDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [DispId(0x60030057)]
        int UserPreferenceDlg([In, Optional, DefaultParameterValue(-1)] int qLeft, [In, Optional, DefaultParameterValue(-1)] int qTop);

        [DispId(0x60030058)]
        int VirtualReport([In, MarshalAs(UnmanagedType.BStr)] string strProcedures);

        [DispId(0x60030059)]
        int VirtualAddendum([In, MarshalAs(UnmanagedType.BStr)] string strProcedures, [In, MarshalAs(UnmanagedType.BStr)] string strReportText);

        [DispId(0x68030004)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] [param: In] set; }

        [DispId(0x68030002)]
        string WAVFileName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x68030001)]
        int width { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] [param: In] set; }

        [DispId(0x68030000)]
        int WindowState { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] [param: In] set; }

        [DispId(0x6803005b)]
        string UserID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803005b)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// set_ActionEnabled and get_ActionEnabled share this DispId and together form one COM
        /// property indexed by nAction, a 16-bit value. The setter's second argument is the value
        /// assigned.
        /// </summary>
        [DispId(0x6803006e)]
        void set_ActionEnabled([In] short nAction, [In] bool p1);
        [DispId(0x6803006e)]
        bool get_ActionEnabled([In] short nAction);

        /// <summary>
        /// Same pairing as ActionEnabled: one indexed COM property split into a setter and a getter
        /// that share a DispId.
        /// </summary>
        [DispId(0x6803006d)]
        void set_ActionVisible([In] short nAction, [In] bool p1);
        [DispId(0x6803006d)]
        bool get_ActionVisible([In] short nAction);

        /// <summary>
        /// Both string arguments are sent as "" when omitted; get_Contributors below takes the same
        /// optional pair.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6803006c)]
        string get_AttendingID([In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strSectionID);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6803006b)]
        string get_Contributors([In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strSectionID);

        /// <summary>
        /// Write-only: only a setter is declared, so the value cannot be read back through this
        /// interface.
        /// </summary>
        [DispId(0x68030069)]
        string DefaultSectionID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030069)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x68030068)]
        string Department { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030068)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030068)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x60030073)]
        int DictationWnd();

        [DispId(0x6003007c)]
        int InsertMacro([In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strMacroName);

        [DispId(0x60030084)]
        int OrderListWnd();

        /// <summary>
        /// When the caller omits strFormat, the default template containing %patientLast% and
        /// %patientFirst% is sent as is; any other string replaces it entirely.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030064)]
        string get_PatientName([In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("%patientLast%, %patientFirst%")] string strFormat);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030062)]
        string get_ReportIDEx([In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string strOrder);

        [DispId(0x60030089)]
        int ReportListWnd();

        /// <summary>
        /// The selection length and start are each split into a getter and a setter that share one
        /// DispId. The setters take the value by ref with In and Out, so the int is marshalled both
        /// ways; the caller must pass a variable, not a literal, and may see it changed after the
        /// call.
        /// </summary>
        [DispId(0x68030061)]
        int get_ReportSelLength();
        [DispId(0x68030061)]
        void set_ReportSelLength([In, Out] ref int p0);
        [DispId(0x68030060)]
        int get_ReportSelStart();
        [DispId(0x68030060)]
        void set_ReportSelStart([In, Out] ref int p0);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6803005f)]
        string get_ReportStatus([In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string strOrder);

        /// <summary>
        /// strPassword is optional and is sent as "" when omitted.
        /// </summary>
        [DispId(0x60030090)]
        int SignCurrentReport([In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string strPassword);

        /// <summary>
        /// All three strings are optional and default to "". Because they are positional, supplying
        /// only the output file name from C# needs named arguments.
        /// </summary>
        [DispId(0x6003009d)]
        int AudioToMP3([In, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("")] string strSectionID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strMP3File);

        [DispId(0x6003009e)]
        int AudioToWAV([In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strSectionID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strWAVFile);

        /// <summary>
        /// Takes the report id by ref with In and Out, so it is marshalled in both directions and
        /// the caller's variable may be rewritten by the COM side; "" is passed when it is omitted.
        /// </summary>
        [DispId(0x6803009b)]
        int get_CountSections([In, Out, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] ref string strReportID);

        /// <summary>
        /// DeleteOrder and DeleteReport mirror each other: each takes one required id and a bool
        /// flag that is sent as true when the caller omits it.
        /// </summary>
        [DispId(0x600300a3)]
        int DeleteOrder([In, MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In, Optional, DefaultParameterValue(true)] bool bDeleteReport);

        [DispId(0x600300a4)]
        int DeleteReport([In, MarshalAs(UnmanagedType.BStr)] string strReportID, [In, Optional, DefaultParameterValue(true)] bool bDeleteOrders);

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030096)]
        string get_ReportTextEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030095)]
        string get_ReportTextRTFEx([In, MarshalAs(UnmanagedType.BStr)] string strSectionID, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID);
        /// <summary>
        /// The section index is a plain int, and the report id falls back to "" when omitted, like
        /// the other report-scoped getters.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030093)]
        string get_SectionID([In] int qSectionNdx, [In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string strReportID);

        [DispId(0x600300cb)]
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
        /// Every argument is passed by ref with In and Out: two strings as BSTRs and two 16-bit
        /// codes. All four caller variables must therefore be assignable and may hold new values
        /// after the call. The short result is the method's out value, not an HRESULT.
        /// </summary>
        [DispId(0x60030108)]
        short TalkStationOperation([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In, Out] ref short nOpCode1, [In, Out] ref short nOpCode2);
    }
}
