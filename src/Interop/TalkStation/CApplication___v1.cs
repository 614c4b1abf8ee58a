/*
 * Exposes an external COM object's properties and methods to managed code through one imported
 * interface that has no managed logic of its own. Each accessor and method is marked InternalCall,
 * so the runtime's COM interop layer supplies the body: it marshals the arguments, calls the
 * object and converts the results back. A getter and setter share one DispId, which binds both to
 * a single COM property. Members that take arguments are declared either as an indexer or as
 * explicit get_/set_ methods.
 */
namespace Interop.TalkStation {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ComImport, the Guid must equal the COM interface's IID, or casting a COM object to this
    /// type throws InvalidCastException. No InterfaceType attribute is given, so the interface is
    /// treated as dual, and early-bound calls go through vtable slots in declaration order. Adding,
    /// removing or reordering members shifts every later slot, and calls would then reach the wrong
    /// COM function.
    /// </summary>
    [ComImport()]
    [TypeLibType(((short)(16)))]
    [Guid("E84AE3A8-8019-11D4-86BB-0050DA569959")]
    public interface CApplication___v1 {

        /// <summary>
        /// The getter's BSTR is copied into a managed string and then freed by the marshaler. The
        /// setter copies the managed string into a new BSTR for the duration of the call.
        /// </summary>
        [DispId(1745027123)]
        string ActiveSectionID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027123)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027123)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The property is 16-bit, so it only holds -32768 to 32767. An unchecked cast from a
        /// larger int wraps: (short)40000 becomes 40000 - 65536 = -25536, with no error from either
        /// side.
        /// </summary>
        [DispId(1745027122)]
        short ActiveSectionIndex {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027122)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027122)]
            [param: In()]
            set;
        }

        /// <summary>
        /// PreserveSig is not set, so the int is the COM method's retval and not its HRESULT. A
        /// failing HRESULT surfaces as a COMException, which means callers get no return value to
        /// test in that case. The same holds for every int-returning method here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809396)]
        int AddOrders([In()] [MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        /// <summary>
        /// In a COM interface, bool crosses the boundary as VARIANT_BOOL by default, so true
        /// travels as -1 and false as 0, which matches what the object expects.
        /// </summary>
        [DispId(1745027121)]
        bool AllowLogOff {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027121)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027121)]
            [param: In()]
            set;
        }

        [DispId(1745027120)]
        bool AlwaysOnTop {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027120)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027120)]
            [param: In()]
            set;
        }

        /// <summary>
        /// The property has no setter, so assigning to it won't compile. Its possible values are
        /// defined only by the COM object.
        /// </summary>
        [DispId(1745027119)]
        int AppState {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027119)]
            get;
        }

        [DispId(1745027118)]
        string AssessmentCode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027118)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027118)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027117)]
        string AssessmentDescription {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027117)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Optional-parameter defaults are copied into each calling assembly at compile time.
        /// Calling this with no arguments sends -1 for both positions, and editing these defaults
        /// only affects callers after they are recompiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809397)]
        int AssignAttendingDlg([In()] int qLeft = -1, [In()] int qTop = -1);

        [DispId(1745027115)]
        bool AutoCreateTempOrders {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027115)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027115)]
            [param: In()]
            set;
        }

        [DispId(1745027114)]
        bool AutoSaveReports {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027114)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027114)]
            [param: In()]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809400)]
        int CloseCurrentReport();

        [DispId(1745027113)]
        bool ContinuousReco {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027113)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027113)]
            [param: In()]
            set;
        }

        /// <summary>
        /// The count and the ICD9 indexer are separate COM calls, each with its own round trip
        /// through the marshaler.
        /// </summary>
        [DispId(1745027111)]
        int CountICD9s {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027111)]
            get;
        }

        [DispId(1745027110)]
        int CountOrders {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027110)]
            get;
        }

        [DispId(1745027109)]
        bool DictationMode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027109)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027109)]
            [param: In()]
            set;
        }

        [DispId(1745027108)]
        bool DigitalDictation {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027108)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027108)]
            [param: In()]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809403)]
        int DiscardCurrentReport();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809404)]
        int EditMacros();

        /// <summary>
        /// The three error properties are read-only here. Nothing in this interface clears them, so
        /// when they change is up to the COM object.
        /// </summary>
        [DispId(1745027107)]
        string ErrorDescription {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027107)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027106)]
        int ErrorNumber {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027106)]
            get;
        }

        [DispId(1745027105)]
        string ErrorSource {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027105)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The lower-case names are used as they stand. Early-bound calls reach them by vtable
        /// slot, so renaming the C# member alone would change only what callers type.
        /// </summary>
        [DispId(1745027104)]
        int height {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027104)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027104)]
            [param: In()]
            set;
        }

        /// <summary>
        /// C# allows one indexer name per type, and IndexerName sets it to ICD9 so the accessor's
        /// metadata name is get_ICD9. Callers still write obj[i]. Because of this single-name rule,
        /// the other parameterized properties below have to be explicit get_/set_ methods.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ICD9")]
        [DispId(1745027103)]
        string this[[In] int qIndex] {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027103)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027100)]
        int left {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027100)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027100)]
            [param: In()]
            set;
        }

        /// <summary>
        /// When the argument is omitted, false is compiled into the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809406)]
        int LogOff([In()] bool bAutoLogoff = false);

        /// <summary>
        /// All three arguments are copied into separate BSTRs in the order user, password, server.
        /// Swapping two strings still compiles, because they share one type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809407)]
        int Logon([In()] [MarshalAs(UnmanagedType.BStr)] string strUserID, [In()] [MarshalAs(UnmanagedType.BStr)] string strPassword, [In()] [MarshalAs(UnmanagedType.BStr)] string strServer);

        [DispId(1745027099)]
        bool Microphone {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027099)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027099)]
            [param: In()]
            set;
        }

        [DispId(1745027098)]
        int MonitorToShowOn {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027098)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027098)]
            [param: In()]
            set;
        }

        /// <summary>
        /// The four window values go in one call, unlike the separate left, top, width and height
        /// properties, which each cost one COM call per assignment.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809408)]
        int Move([In()] int qLeft, [In()] int qTop, [In()] int qWidth, [In()] int qHeight);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809409)]
        int NewReport([In()] [MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(1745027097)]
        int NumberOfXMonitors {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027097)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027097)]
            [param: In()]
            set;
        }

        [DispId(1745027096)]
        int NumberOfYMonitors {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027096)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027096)]
            [param: In()]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809415)]
        int OpenReport([In()] [MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        /// <summary>
        /// SpecialName marks this as the getter half of a parameterized COM property. Because the
        /// indexer name is already taken, it is read by calling get_Order(i) directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027095)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_Order([In()] int qIndex);

        /// <summary>
        /// Takes an order number as a string, while get_Order above takes a numeric position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027094)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_OrderStatus([In()] [MarshalAs(UnmanagedType.BStr)] string strOrderNumber);

        [DispId(1745027093)]
        string PatientID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027093)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027093)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027092)]
        string recallInterval {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027092)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027092)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027091)]
        string RecommendationCode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027091)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027091)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027090)]
        string RecommendationDescription {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027090)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027088)]
        string ReportID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027088)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027087)]
        int ReportState {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027087)]
            get;
        }

        /// <summary>
        /// ReportText and ReportTextRTF are independent properties with their own DispIds. Each
        /// read or write is its own marshaled BSTR copy, so large texts are copied in full on every
        /// access.
        /// </summary>
        [DispId(1745027086)]
        string ReportText {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027086)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027086)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027085)]
        string ReportTextRTF {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027085)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027085)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// SaveCurrentReport and the other parameterless calls take no arguments. Any failure
        /// reaches the caller only as a COMException from the failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809420)]
        int SaveCurrentReport();

        [DispId(1745027083)]
        string Server {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027083)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027083)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809425)]
        int SetOrders([In()] [MarshalAs(UnmanagedType.BStr)] string strOrderNumbers);

        [DispId(1745027082)]
        bool ShowActions {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027082)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027082)]
            [param: In()]
            set;
        }

        [DispId(1745027081)]
        bool ShowHeader {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027081)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027081)]
            [param: In()]
            set;
        }

        /// <summary>
        /// Only qMode is required. If qX and qY are omitted, 0 is compiled in for both.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809426)]
        int ShowResultsBox([In()] int qMode, [In()] int qX = 0, [In()] int qY = 0);

        [DispId(1745027080)]
        bool ShowTSReco {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027080)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027080)]
            [param: In()]
            set;
        }

        [DispId(1745027079)]
        string Side {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027079)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027079)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027078)]
        string SiteCode {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027078)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027078)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Like the other dialog methods, this sends -1 for any omitted position argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809427)]
        int SystemPreferenceDlg([In()] int qLeft = -1, [In()] int qTop = -1);

        /// <summary>
        /// Returns void, so there is no retval. A failing HRESULT still throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809428)]
        void Terminate();

        [DispId(1745027077)]
        int top {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027077)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027077)]
            [param: In()]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809430)]
        int UserAdminDlg([In()] int qLeft = -1, [In()] int qTop = -1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809431)]
        int UserPreferenceDlg([In()] int qLeft = -1, [In()] int qTop = -1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809432)]
        int VirtualReport([In()] [MarshalAs(UnmanagedType.BStr)] string strProcedures);

        /// <summary>
        /// The two strings go in declaration order, procedures first and report text second. Both
        /// have the same type, so the compiler won't catch a swap.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809433)]
        int VirtualAddendum([In()] [MarshalAs(UnmanagedType.BStr)] string strProcedures, [In()] [MarshalAs(UnmanagedType.BStr)] string strReportText);

        [DispId(1745027076)]
        bool Visible {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027076)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027076)]
            [param: In()]
            set;
        }

        [DispId(1745027074)]
        string WAVFileName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027074)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027073)]
        int width {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027073)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027073)]
            [param: In()]
            set;
        }

        [DispId(1745027072)]
        int WindowState {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027072)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027072)]
            [param: In()]
            set;
        }

        /// <summary>
        /// DispIds need not follow declaration order. Late-bound callers use the DispId, but
        /// early-bound calls use the member's position, which is why this member's place in the
        /// list matters more than its DispId value.
        /// </summary>
        [DispId(1745027163)]
        string UserID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027163)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Both halves of ActionEnabled share one DispId. The setter takes the index first and the
        /// new value last, following COM's convention that a property's value is its final
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027182)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ActionEnabled([In()] short nAction, [In()] bool p1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027182)]
        [System.Runtime.CompilerServices.SpecialName()]
        bool get_ActionEnabled([In()] short nAction);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027181)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ActionVisible([In()] short nAction, [In()] bool p1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027181)]
        [System.Runtime.CompilerServices.SpecialName()]
        bool get_ActionVisible([In()] short nAction);

        /// <summary>
        /// Both arguments are optional, with the report before the section. The audio methods
        /// further down take them in the opposite order, so named arguments help avoid mix-ups.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027180)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_AttendingID([In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In()] [MarshalAs(UnmanagedType.BStr)] string strSectionID = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027179)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_Contributors([In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In()] [MarshalAs(UnmanagedType.BStr)] string strSectionID = "");

        /// <summary>
        /// The property has only a setter, so reading DefaultSectionID from C# is a compile error.
        /// </summary>
        [DispId(1745027177)]
        string DefaultSectionID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027177)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1745027176)]
        string Department {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027176)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027176)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809459)]
        int DictationWnd();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809468)]
        int InsertMacro([In()] [MarshalAs(UnmanagedType.BStr)] string strMacroName = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809476)]
        int OrderListWnd();

        /// <summary>
        /// The default is a template with two percent-delimited tokens separated by a comma and a
        /// space. It is what gets sent whenever the caller passes no format.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027172)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_PatientName([In()] [MarshalAs(UnmanagedType.BStr)] string strFormat = "%patientLast%, %patientFirst%");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027170)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_ReportIDEx([In()] [MarshalAs(UnmanagedType.BStr)] string strOrder = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809481)]
        int ReportListWnd();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027169)]
        [System.Runtime.CompilerServices.SpecialName()]
        int get_ReportSelLength();

        /// <summary>
        /// The setter takes its value by reference with In and Out, so the callee may write it
        /// back. C# lets callers drop ref on COM interfaces, but then the write-back lands in a
        /// temporary and is lost.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027169)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ReportSelLength([In()] [Out()] ref int p0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027168)]
        [System.Runtime.CompilerServices.SpecialName()]
        int get_ReportSelStart();

        /// <summary>
        /// Same by-reference pattern as set_ReportSelLength. Pass a variable, and do not rely on it
        /// keeping the value you supplied.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027168)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_ReportSelStart([In()] [Out()] ref int p0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027167)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_ReportStatus([In()] [MarshalAs(UnmanagedType.BStr)] string strOrder = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809488)]
        int SignCurrentReport([In()] [MarshalAs(UnmanagedType.BStr)] string strPassword = "");

        /// <summary>
        /// The parameter order is section, report, then target file, which is the reverse of
        /// get_AttendingID's report, section order. Positional calls copied from one to the other
        /// would silently swap the two identifiers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809501)]
        int AudioToMP3([In()] [MarshalAs(UnmanagedType.BStr)] string strSectionID = "", [In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In()] [MarshalAs(UnmanagedType.BStr)] string strMP3File = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809502)]
        int AudioToWAV([In()] [MarshalAs(UnmanagedType.BStr)] string strSectionID = "", [In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "", [In()] [MarshalAs(UnmanagedType.BStr)] string strWAVFile = "");

        /// <summary>
        /// The report identifier is passed by reference, with an empty default when omitted.
        /// Whatever the COM side writes into it is copied back to a supplied variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027227)]
        [System.Runtime.CompilerServices.SpecialName()]
        int get_CountSections([In()] [Out()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] ref string strReportID);

        /// <summary>
        /// When bDeleteReport is omitted, true is compiled into the call. A caller must pass false
        /// explicitly to send false, and DeleteReport's bDeleteOrders works the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809507)]
        int DeleteOrder([In()] [MarshalAs(UnmanagedType.BStr)] string strOrderNum, [In()] bool bDeleteReport = true);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809508)]
        int DeleteReport([In()] [MarshalAs(UnmanagedType.BStr)] string strReportID, [In()] bool bDeleteOrders = true);

        /// <summary>
        /// The section identifier is required and comes first, and the report identifier is
        /// optional. get_ReportTextRTFEx uses the same argument layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027222)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_ReportTextEx([In()] [MarshalAs(UnmanagedType.BStr)] string strSectionID, [In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027221)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_ReportTextRTFEx([In()] [MarshalAs(UnmanagedType.BStr)] string strSectionID, [In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "");

        /// <summary>
        /// The section index comes first, and the optional report identifier follows it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027219)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.SpecialName()]
        string get_SectionID([In()] int qSectionNdx, [In()] [MarshalAs(UnmanagedType.BStr)] string strReportID = "");

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809547)]
        int SendToCorrectionist();

        [DispId(1745027278)]
        bool FocusState {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027278)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027278)]
            [param: In()]
            set;
        }

        [DispId(1745027277)]
        bool IntegrationState {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027277)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027277)]
            [param: In()]
            set;
        }

        [DispId(1745027276)]
        string TalkVersion {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027276)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027279)]
        bool HasTempOrder {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027279)]
            get;
        }

        [DispId(1745027280)]
        bool IMPAXStudyNavigationSync {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027280)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027280)]
            [param: In()]
            set;
        }

        /// <summary>
        /// All four arguments are passed by reference and marshaled in and out, so both strings and
        /// both short codes may come back changed after the call. Pass variables whose old values
        /// you don't need, because they can be overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809608)]
        short TalkStationOperation([In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string strOp1, [In()] [Out()] [MarshalAs(UnmanagedType.BStr)] ref string strOp2, [In()] [Out()] ref short nOpCode1, [In()] [Out()] ref short nOpCode2);
    }
}
