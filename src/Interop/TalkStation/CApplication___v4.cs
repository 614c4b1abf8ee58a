/*
 * Declares a COM-imported interface that .NET code uses to drive an external application object.
 * Going by its signatures, it covers logging on and off, creating, opening, saving, signing and
 * deleting reports and their orders, reading report text, sections and audio, opening dialog
 * windows, and placing the main window. The interface has no code of its own. Each member only
 * fixes the vtable slot, DispId and marshaling of one call into the server through the
 * runtime-callable wrapper. Casting a COM object to this interface makes the runtime call
 * QueryInterface with the Guid above, and the cast throws InvalidCastException if the object does
 * not implement it. No InterfaceType attribute is given, so the runtime treats the interface as
 * dual: early-bound calls use vtable slots in declaration order, while the DispId values serve
 * IDispatch callers.
 */
namespace Interop.TalkStation {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    ///TLB Methods CApplication
    ///</summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("217FE17A-0B6F-468C-85F4-8914A3EC3C23")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface CApplication___v4 {
        
        /// <summary>
        /// This getter takes the first slot after the IDispatch methods. Inserting, removing or
        /// reordering any member shifts every later slot, so early-bound calls would reach the
        /// wrong server method. Late-bound calls would still work, because they go by DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027123)]
        string ActiveSectionID {
            // The getter and setter reuse the property's DispId. IDispatch tells them apart by
            // invoke kind (property get or property put), not by separate ids.
            [System.Runtime.InteropServices.DispIdAttribute(1745027123)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The setter turns the managed string into a BSTR for the call. A null string crosses
            // as a null BSTR, and how the server treats it is decided on the server side.
            [System.Runtime.InteropServices.DispIdAttribute(1745027123)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// short maps to a 16-bit integer, so only -32768..32767 can be sent. For example, an
        /// unchecked (short)40000 wraps to -25536 before it ever reaches the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027122)]
        short ActiveSectionIndex {
            [System.Runtime.InteropServices.DispIdAttribute(1745027122)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027122)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The int is the server's [out, retval] value, not the HRESULT. A failing HRESULT is
        /// raised as an exception, and then no int comes back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809396)]
        int AddOrders(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrderNumbers);
        
        /// <summary>
        /// bool crosses as VARIANT_BOOL, where true is -1 and false is 0. The marshaler converts in
        /// both directions, so managed code only ever sees true or false.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027121)]
        bool AllowLogOff {
            [System.Runtime.InteropServices.DispIdAttribute(1745027121)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027121)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The getter and setter must stay in this order. Each occupies its own slot, get first and
        /// then set, just as they are declared.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027120)]
        bool AlwaysOnTop {
            [System.Runtime.InteropServices.DispIdAttribute(1745027120)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027120)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Only a getter is declared, so assigning AppState does not compile; the value can only be
        /// read through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027119)]
        int AppState {
            [System.Runtime.InteropServices.DispIdAttribute(1745027119)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027118)]
        string AssessmentCode {
            [System.Runtime.InteropServices.DispIdAttribute(1745027118)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027118)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// AssessmentDescription is get-only, unlike the read-write AssessmentCode just above, so
        /// the two are not a symmetric pair.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027117)]
        string AssessmentDescription {
            [System.Runtime.InteropServices.DispIdAttribute(1745027117)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// qLeft and qTop are optional. When a C# caller omits one, -1 is sent in its place, so
        /// AssignAttendingDlg(200) sends qLeft 200 and qTop -1.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809397)]
        int AssignAttendingDlg(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qLeft = -1, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qTop = -1);
        
        /// <summary>
        /// The flag is read and written as a whole value; each access is a separate round trip to
        /// the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027115)]
        bool AutoCreateTempOrders {
            [System.Runtime.InteropServices.DispIdAttribute(1745027115)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027115)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027114)]
        bool AutoSaveReports {
            [System.Runtime.InteropServices.DispIdAttribute(1745027114)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027114)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Parameterless methods like this one still return the server's int retval. On failure
        /// they throw, so checking the int alone does not catch errors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809400)]
        int CloseCurrentReport();
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027113)]
        bool ContinuousReco {
            [System.Runtime.InteropServices.DispIdAttribute(1745027113)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027113)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Get-only count. Nothing in this interface ties it to the ICD9 indexer below, so callers
        /// must not assume a relation the server does not state.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027111)]
        int CountICD9s {
            [System.Runtime.InteropServices.DispIdAttribute(1745027111)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027110)]
        int CountOrders {
            [System.Runtime.InteropServices.DispIdAttribute(1745027110)]
            get;
        }
        
        /// <summary>
        /// Each bool access here crosses as VARIANT_BOOL and is a separate call into the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027109)]
        bool DictationMode {
            [System.Runtime.InteropServices.DispIdAttribute(1745027109)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027109)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027108)]
        bool DigitalDictation {
            [System.Runtime.InteropServices.DispIdAttribute(1745027108)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027108)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Like the other parameterless report methods, this one acts only through the server's own
        /// state, since it takes no report or order argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809403)]
        int DiscardCurrentReport();
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809404)]
        int EditMacros();
        
        /// <summary>
        /// ErrorDescription, ErrorNumber and ErrorSource are get-only. Reading them makes new calls
        /// into the server, which are separate from any exception the runtime raised for a failing
        /// HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027107)]
        string ErrorDescription {
            [System.Runtime.InteropServices.DispIdAttribute(1745027107)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027106)]
        int ErrorNumber {
            [System.Runtime.InteropServices.DispIdAttribute(1745027106)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027105)]
        string ErrorSource {
            [System.Runtime.InteropServices.DispIdAttribute(1745027105)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The C# name does not decide which slot or DispId is used. Early binding goes by position
        /// and late binding through this interface goes by the DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027104)]
        int height {
            [System.Runtime.InteropServices.DispIdAttribute(1745027104)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027104)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The C# indexer is exposed under the metadata name ICD9, so C# code writes app[i] while
        /// reflection and other .NET languages see ICD9. It is get-only, and qIndex is passed on
        /// unchecked.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027103)]
        [System.Runtime.CompilerServices.IndexerNameAttribute("ICD9")]
        string this[
                        [System.Runtime.InteropServices.InAttribute()]
                        int qIndex] {
            [System.Runtime.InteropServices.DispIdAttribute(1745027103)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// left, top, width and height are separate properties. Setting all four makes four calls,
        /// whereas Move below sends them in one call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027100)]
        int left {
            [System.Runtime.InteropServices.DispIdAttribute(1745027100)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027100)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// bAutoLogoff defaults to false, so LogOff() sends VARIANT_BOOL 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809406)]
        int LogOff(
                        [System.Runtime.InteropServices.InAttribute()]
                        bool bAutoLogoff = false);
        
        /// <summary>
        /// The three strings are marshaled as BSTRs in the order user, password, server. Positional
        /// callers must keep that order, because all three parameters have the same type and a swap
        /// would still compile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809407)]
        int Logon(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strUserID, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strPassword, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strServer);
        
        /// <summary>
        /// Each read or write of this flag is a separate call; no value is cached on the managed
        /// side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027099)]
        bool Microphone {
            [System.Runtime.InteropServices.DispIdAttribute(1745027099)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027099)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The monitor index is passed as a plain int. Its range is defined by the server, not by
        /// this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027098)]
        int MonitorToShowOn {
            [System.Runtime.InteropServices.DispIdAttribute(1745027098)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027098)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// All four arguments are required and go across as 32-bit ints, with no validation in
        /// between. A call such as Move(0, 0, -5, 10) reaches the server as written.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809408)]
        int Move(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qLeft, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qTop, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qWidth, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qHeight);
        
        /// <summary>
        /// The order numbers travel as a single BSTR. AddOrders and SetOrders take the same kind of
        /// argument.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809409)]
        int NewReport(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrderNumbers);
        
        /// <summary>
        /// NumberOfXMonitors and NumberOfYMonitors are independent read-write ints; setting one
        /// does not change the other through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027097)]
        int NumberOfXMonitors {
            [System.Runtime.InteropServices.DispIdAttribute(1745027097)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027097)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027096)]
        int NumberOfYMonitors {
            [System.Runtime.InteropServices.DispIdAttribute(1745027096)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027096)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The single order number is passed as one BSTR. The int result is the retval, and a
        /// failed call throws.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809415)]
        int OpenReport(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrderNumber);
        
        /// <summary>
        /// C# cannot declare named indexed properties, so this parameterized property getter
        /// appears as an ordinary get_ method carrying the property's DispId. Callers write
        /// get_Order(i).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027095)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_Order(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qIndex);
        
        /// <summary>
        /// This parameterized getter is keyed by an order-number string rather than an index, and
        /// it is called as a method for the same reason as get_Order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027094)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_OrderStatus(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrderNumber);
        
        /// <summary>
        /// PatientID can be both read and written, and each write sends the whole string as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027093)]
        string PatientID {
            [System.Runtime.InteropServices.DispIdAttribute(1745027093)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027093)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The lowercase name is kept as is. The slot and DispId decide which call is made, not the
        /// spelling.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        string recallInterval {
            [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        string RecommendationCode {
            [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027090)]
        string RecommendationDescription {
            [System.Runtime.InteropServices.DispIdAttribute(1745027090)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// ReportID and ReportState are get-only, so they can be observed here but never set.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027088)]
        string ReportID {
            [System.Runtime.InteropServices.DispIdAttribute(1745027088)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027087)]
        int ReportState {
            [System.Runtime.InteropServices.DispIdAttribute(1745027087)]
            get;
        }
        
        /// <summary>
        /// ReportText and ReportTextRTF are separate properties with separate DispIds. Reading both
        /// costs two round trips, and each read copies the whole text into a new managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        string ReportText {
            [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027085)]
        string ReportTextRTF {
            [System.Runtime.InteropServices.DispIdAttribute(1745027085)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027085)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Returns the retval on success and throws on a failing HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809420)]
        int SaveCurrentReport();
        
        /// <summary>
        /// Server is its own read-write property. Logon also takes a strServer argument, and the
        /// two are independent parameters of separate calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        string Server {
            [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Takes the same single-BSTR order argument as AddOrders and NewReport.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809425)]
        int SetOrders(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrderNumbers);
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        bool ShowActions {
            [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        bool ShowHeader {
            [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// qMode is required, and qX and qY default to 0, not to the -1 used by the dialog methods.
        /// ShowResultsBox(1) therefore sends (1, 0, 0).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809426)]
        int ShowResultsBox(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qMode, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qX = 0, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qY = 0);
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        bool ShowTSReco {
            [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        string Side {
            [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        string SiteCode {
            [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// qLeft and qTop default to -1, the same as in AssignAttendingDlg, UserAdminDlg and
        /// UserPreferenceDlg. SystemPreferenceDlg() sends (-1, -1).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809427)]
        int SystemPreferenceDlg(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qLeft = -1, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qTop = -1);
        
        /// <summary>
        /// Terminate returns void, so there is no retval to inspect; a failure can only show up as
        /// an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809428)]
        void Terminate();
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        int top {
            [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This method has the same -1 defaults as the other dialog methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809430)]
        int UserAdminDlg(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qLeft = -1, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qTop = -1);
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809431)]
        int UserPreferenceDlg(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qLeft = -1, 
                        [System.Runtime.InteropServices.InAttribute()]
                        int qTop = -1);
        
        /// <summary>
        /// strProcedures is required and has no default, unlike most string parameters declared
        /// further down.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809432)]
        int VirtualReport(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strProcedures);
        
        /// <summary>
        /// The two strings are passed positionally as procedures, then report text, and both are
        /// required.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809433)]
        int VirtualAddendum(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strProcedures, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportText);
        
        /// <summary>
        /// Visible is read and written as VARIANT_BOOL, like the other bool properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        bool Visible {
            [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Get-only; the file name can only be read back from the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        string WAVFileName {
            [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        int width {
            [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// WindowState is a plain int. Its values are defined by the server, not by an enum here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        int WindowState {
            [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This DispId is out of numeric sequence with its neighbors. DispIds need not follow
        /// declaration order, but vtable slots do, so this member must stay in place.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027163)]
        string UserID {
            [System.Runtime.InteropServices.DispIdAttribute(1745027163)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// set_ActionEnabled and get_ActionEnabled share one DispId, so together they form a single
        /// parameterized property keyed by nAction. p1 is the value being put. Here the put is
        /// declared before the get, and that order fixes their slots.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027182)]
        void set_ActionEnabled(
                        [System.Runtime.InteropServices.InAttribute()]
                        short nAction, 
                        [System.Runtime.InteropServices.InAttribute()]
                        bool p1);
        
        /// <summary>
        /// This is the get half of ActionEnabled. It returns the flag for the given nAction as
        /// VARIANT_BOOL, converted to bool.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027182)]
        bool get_ActionEnabled(
                        [System.Runtime.InteropServices.InAttribute()]
                        short nAction);
        
        /// <summary>
        /// ActionVisible follows the same put-then-get pair layout as ActionEnabled, keyed by a
        /// 16-bit nAction.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027181)]
        void set_ActionVisible(
                        [System.Runtime.InteropServices.InAttribute()]
                        short nAction, 
                        [System.Runtime.InteropServices.InAttribute()]
                        bool p1);
        
        /// <summary>
        /// This is the get half of ActionVisible. nAction must fit in a short.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027181)]
        bool get_ActionVisible(
                        [System.Runtime.InteropServices.InAttribute()]
                        short nAction);
        
        /// <summary>
        /// Both arguments are optional, and report ID comes before section ID here. AudioToMP3,
        /// AudioToWAV and get_ReportTextEx put section ID first, so named arguments avoid mixing
        /// them up.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027180)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AttendingID(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "", 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strSectionID = "");
        
        /// <summary>
        /// This getter has the same optional pair in the same order as get_AttendingID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027179)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_Contributors(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "", 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strSectionID = "");
        
        /// <summary>
        /// DefaultSectionID is write-only: it has a setter but no getter, so reading it does not
        /// compile, and its current value cannot be read through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027177)]
        string DefaultSectionID {
            [System.Runtime.InteropServices.DispIdAttribute(1745027177)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Department is read-write and marshaled as a BSTR in both directions.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027176)]
        string Department {
            [System.Runtime.InteropServices.DispIdAttribute(1745027176)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027176)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// DictationWnd, OrderListWnd and ReportListWnd take no arguments and return the retval
        /// int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809459)]
        int DictationWnd();
        
        /// <summary>
        /// strMacroName is optional, so InsertMacro() sends the declared default.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809468)]
        int InsertMacro(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strMacroName = "");
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809476)]
        int OrderListWnd();
        
        /// <summary>
        /// The default format string places a %patientLast% token, a comma and a space, then a
        /// %patientFirst% token. get_PatientName() sends that literal, and any other format string
        /// is passed unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027172)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_PatientName(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strFormat = "%patientLast%, %patientFirst%");
        
        /// <summary>
        /// strOrder is optional, and the result comes back as a managed string converted from a
        /// BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027170)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportIDEx(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrder = "");
        
        [System.Runtime.InteropServices.DispIdAttribute(1610809481)]
        int ReportListWnd();
        
        /// <summary>
        /// get_ReportSelLength and set_ReportSelLength share one DispId, with the get declared
        /// first, unlike the ActionEnabled pair. Swapping them would swap their slots.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027169)]
        int get_ReportSelLength();
        
        /// <summary>
        /// The new length goes in by reference with In and Out, so the caller's variable receives
        /// whatever value the server leaves in it on return.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027169)]
        void set_ReportSelLength(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        ref int p0);
        
        /// <summary>
        /// The ReportSelStart pair has the same get-then-set layout and by-reference setter as
        /// ReportSelLength.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027168)]
        int get_ReportSelStart();
        
        /// <summary>
        /// Like set_ReportSelLength, this setter can write back into the caller's variable.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027168)]
        void set_ReportSelStart(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        ref int p0);
        
        /// <summary>
        /// strOrder is optional and is passed as one BSTR; the status comes back as a string, not
        /// an int code.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027167)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportStatus(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrder = "");
        
        /// <summary>
        /// strPassword is optional. SignCurrentReport() sends the declared default instead of a
        /// password.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809488)]
        int SignCurrentReport(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strPassword = "");
        
        /// <summary>
        /// All three strings are optional, in the order section ID, report ID, output file. For
        /// example, AudioToMP3(strMP3File: path) sends the defaults for the first two.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809501)]
        int AudioToMP3(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strSectionID = "", 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "", 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strMP3File = "");
        
        /// <summary>
        /// AudioToWAV has the same three-argument layout and defaults as AudioToMP3.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809502)]
        int AudioToWAV(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strSectionID = "", 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "", 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strWAVFile = "");
        
        /// <summary>
        /// The single argument is optional and passed by reference In/Out. It defaults to an empty
        /// string when omitted, and a variable passed in may hold a different string after the
        /// call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027227)]
        int get_CountSections(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        [System.Runtime.InteropServices.OptionalAttribute()]
                        [System.Runtime.InteropServices.DefaultParameterValueAttribute("")]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        ref string strReportID);
        
        /// <summary>
        /// bDeleteReport defaults to true, so DeleteOrder("n") sends VARIANT_BOOL -1 unless the
        /// caller passes false.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809507)]
        int DeleteOrder(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strOrderNum, 
                        [System.Runtime.InteropServices.InAttribute()]
                        bool bDeleteReport = true);
        
        /// <summary>
        /// bDeleteOrders defaults to true, mirroring DeleteOrder.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809508)]
        int DeleteReport(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID, 
                        [System.Runtime.InteropServices.InAttribute()]
                        bool bDeleteOrders = true);
        
        /// <summary>
        /// strSectionID is required and strReportID is optional, so the section must always be
        /// named.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027222)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportTextEx(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strSectionID, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "");
        
        /// <summary>
        /// This is the RTF counterpart with the same argument rules as get_ReportTextEx and its own
        /// DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027221)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportTextRTFEx(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strSectionID, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "");
        
        /// <summary>
        /// qSectionNdx is passed as is. Its base and range are set by the server, and the count
        /// comes from get_CountSections.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027219)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_SectionID(
                        [System.Runtime.InteropServices.InAttribute()]
                        int qSectionNdx, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        string strReportID = "");
        
        /// <summary>
        /// Parameterless; it returns the retval or throws.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809547)]
        int SendToCorrectionist();
        
        /// <summary>
        /// FocusState and IntegrationState are independent read-write flags, each a separate
        /// VARIANT_BOOL round trip.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027278)]
        bool FocusState {
            [System.Runtime.InteropServices.DispIdAttribute(1745027278)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027278)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(1745027277)]
        bool IntegrationState {
            [System.Runtime.InteropServices.DispIdAttribute(1745027277)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027277)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Get-only version string, returned as a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027276)]
        string TalkVersion {
            [System.Runtime.InteropServices.DispIdAttribute(1745027276)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Get-only flag with no setter, so it cannot be cleared through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027279)]
        bool HasTempOrder {
            [System.Runtime.InteropServices.DispIdAttribute(1745027279)]
            get;
        }
        
        /// <summary>
        /// This is a read-write bool like the other flags. Its DispId sits after HasTempOrder's,
        /// matching the declaration order here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027280)]
        bool IMPAXStudyNavigationSync {
            [System.Runtime.InteropServices.DispIdAttribute(1745027280)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1745027280)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// All four arguments are passed by reference In/Out: two BSTRs and two shorts. The caller
        /// supplies variables, and each may hold a different value after the call. The short result
        /// is the retval, and a failing HRESULT throws instead.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809608)]
        short TalkStationOperation(
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        ref string strOp1, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
                        ref string strOp2, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        ref short nOpCode1, 
                        [System.Runtime.InteropServices.InAttribute()]
                        [System.Runtime.InteropServices.OutAttribute()]
                        ref short nOpCode2);
    }
}
