/*
 * Declares managed wrappers for a COM type library so .NET code can call into COM objects. Three
 * creatable classes each wrap one COM object, and each of their methods carries the same dispatch
 * id and signature as the matching method on an interface declared below. Every member is extern
 * with InternalCall and has no body, so the runtime sends each call to the COM object and the
 * managed side adds no logic, checks or state of its own. The large _CApplication interface
 * carries orders, reports, dialogs, audio export and indexed properties. The int results its
 * methods return are handed back uninterpreted.
 */
namespace Interop.TalkStation
{
    /// <summary>
    /// ClassInterfaceType.None (0) stops the runtime from generating a class interface, so callers
    /// reach the object only through the interfaces it lists. TypeLibTypeFlags value 2 is
    /// FCanCreate, which marks the class as one clients may instantiate. The GUID is the class id
    /// the runtime uses when the class is created with new, so editing it would bind to a different
    /// COM class or fail creation.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.GuidAttribute("9DEEEE55-22F3-4ABD-B1EA-CAE525C63A48"), System.Runtime.InteropServices.TypeLibTypeAttribute((short)2), System.Runtime.InteropServices.ClassInterfaceAttribute((short)0)]
    public class CButtonActionDescriptionClass : _CButtonActionDescription, CButtonActionDescription
    {

        /// <summary>
        /// Its DispId matches init on _CButtonActionDescription, so both declarations reach the
        /// same dispatch member, and changing one without the other splits them. Because textLine
        /// is ref with In and Out, it goes to the COM side as a BSTR, and the caller's variable may
        /// hold a different string after the call returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030003)]
        public virtual extern void init([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string textLine);
    }

    /// <summary>
    /// Same attribute set as the class above, listed in another order: no class interface is
    /// generated, the class is creatable, and the GUID is its class id.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.ClassInterfaceAttribute((short)0), System.Runtime.InteropServices.GuidAttribute("F1440C79-80CF-4B11-A002-73B6ECC6D614"), System.Runtime.InteropServices.TypeLibTypeAttribute((short)2)]
    public class CSpeechMicClass : _CSpeechMic, CSpeechMic
    {

        /// <summary>
        /// Three short values go in by value and a BtnActionInfo comes back. The DispId and
        /// signature mirror GetUserSMButtonInfo on _CSpeechMic and must stay in step with it. Which
        /// values of btnCode, Shift and talkMode are accepted is decided by the COM method, not
        /// here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003000c)]
        public virtual extern BtnActionInfo GetUserSMButtonInfo([System.Runtime.InteropServices.In] short btnCode, [System.Runtime.InteropServices.In] short Shift, [System.Runtime.InteropServices.In] short talkMode);
    }

    /// <summary>
    /// Besides its COM interfaces, the class implements System.Collections.IEnumerable. The COM
    /// enumerator declared below satisfies that interface, which is what lets a C# foreach walk the
    /// word list.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.GuidAttribute("4E900A33-1891-4BD5-BDB8-ECA12E5F4676"), System.Runtime.InteropServices.TypeLibTypeAttribute((short)2), System.Runtime.InteropServices.ClassInterfaceAttribute((short)0)]
    public class CSpeechWordListClass : _CSpeechWordList, CSpeechWordList, System.Collections.IEnumerable
    {

        /// <summary>
        /// Both words go in as BSTRs, and the result is marshaled back as a COM interface pointer
        /// typed as CSpeechWord. The wrapper adds no checks, so handling of null or repeated words
        /// rests entirely with the COM object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030003)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern CSpeechWord Add([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strDesiredWord, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strAlternateWord);

        /// <summary>
        /// Unlike Add, this passes an existing CSpeechWord as an in/out interface reference. After
        /// the call, the caller's variable may point to a different object than the one passed in,
        /// and the added word also comes back as the return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030004)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern CSpeechWord AddInstance([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ref CSpeechWord newWord);

        /// <summary>
        /// Getter of an indexed COM property, as the get_ prefix and SpecialName show.
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so whatever the
        /// caller boxes, such as an int or a string, reaches the COM side with its type kept. Which
        /// kinds of key the collection accepts is up to that side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030000)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern CSpeechWord get_Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vntIndexKey);

        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, the standard id a COM collection uses for its enumerator,
        /// and TypeLibFuncFlags value 64 is FHidden. The custom marshaler wraps the IEnumVARIANT
        /// returned by the COM object in a .NET IEnumerator. As a result, foreach receives each
        /// element as object, and its runtime type is whatever the COM enumerator yields.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute((short)64)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// The key uses the same VARIANT marshaling as get_Item. What happens for a key with no
        /// matching entry is defined by the COM object. With no PreserveSig, a failing HRESULT from
        /// it reaches the caller as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030005)]
        public virtual extern void Remove([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vntIndexKey);

        /// <summary>
        /// Only the path string crosses over, as a BSTR, and reading the file happens inside the
        /// COM object. The method is void, so the runtime turning a failing HRESULT into a .NET
        /// exception is the only failure signal the caller gets.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030006)]
        public virtual extern void LoadSpeechWords([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFilePath);
    }

    /// <summary>
    /// TypeLibTypeFlags 0x10D0 combines FDispatchable, FNonExtensible, FDual and FHidden, making
    /// this a hidden dual interface. With no InterfaceType attribute, the runtime treats a
    /// ComImport interface as dual and binds calls to vtable slots by declaration order. Adding,
    /// removing or reordering members here therefore makes calls land on the wrong COM methods.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.GuidAttribute("EAA75AF8-4FB9-4BC7-B7A4-86DFC92DED7A"), System.Runtime.InteropServices.TypeLibTypeAttribute((short)0x10D0)]
    public interface _CApplication
    {
        /// <summary>
        /// All the order numbers travel in one BSTR, and any separator inside it is interpreted by
        /// the COM method. The int result is returned untouched; no int-returning member of this
        /// interface interprets its result on the managed side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030034)]
        int AddOrders([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumbers);
        
        /// <summary>
        /// qLeft and qTop default to -1. C# bakes optional defaults into each call site at compile
        /// time, so a caller that omits them sends -1, and changing the default here only affects
        /// code compiled afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030035)]
        int AssignAttendingDlg([System.Runtime.InteropServices.In] int qLeft = -1, [System.Runtime.InteropServices.In] int qTop = -1);
        
        /// <summary>
        /// Takes no arguments, so any report it acts on is chosen by state held inside the COM
        /// object rather than by the caller. DiscardCurrentReport, SaveCurrentReport and
        /// SignCurrentReport follow the same pattern.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030038)]
        int CloseCurrentReport();
        
        /// <summary>
        /// Like CloseCurrentReport, there is no input, and the target is COM-side state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003003B)]
        int DiscardCurrentReport();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003003C)]
        int EditMacros();
        
        /// <summary>
        /// bAutoLogoff defaults to false at the call site. A bool with no MarshalAs on a COM
        /// interface method is marshaled as VARIANT_BOOL.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003003E)]
        int LogOff([System.Runtime.InteropServices.In] bool bAutoLogoff = false);
        
        /// <summary>
        /// User id, password and server are separate BSTRs with no defaults, so all three must be
        /// supplied. A null .NET string becomes a null BSTR, and any validation happens in the COM
        /// method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003003F)]
        int Logon([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strUserID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPassword, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strServer);
        
        /// <summary>
        /// All four values are required here, unlike the dialog methods, whose position pair
        /// defaults to -1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030040)]
        int Move([System.Runtime.InteropServices.In] int qLeft, [System.Runtime.InteropServices.In] int qTop, [System.Runtime.InteropServices.In] int qWidth, [System.Runtime.InteropServices.In] int qHeight);
        
        /// <summary>
        /// Takes the same single-string list of order numbers as AddOrders and SetOrders.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030041)]
        int NewReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumbers);
        
        /// <summary>
        /// The parameter is singular here: one order number, while NewReport takes a string named
        /// for several.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030047)]
        int OpenReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumber);
        
        /// <summary>
        /// Getter of an indexed COM property: qIndex goes by value, and the returned BSTR is
        /// converted to a .NET string. The valid index range and whether it starts at zero or one
        /// are defined by the COM side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030017)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_Order([System.Runtime.InteropServices.In] int qIndex);
        
        /// <summary>
        /// Looks up by an order number string rather than by position as get_Order does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030016)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_OrderStatus([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumber);
        
        /// <summary>
        /// Like Close and Discard, it takes no input and acts on report state inside the COM
        /// object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003004c)]
        int SaveCurrentReport();
        
        /// <summary>
        /// Takes the same kind of order string as AddOrders. The two differ on this side only in
        /// the dispatch member they reach.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030051)]
        int SetOrders([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumbers);
        
        /// <summary>
        /// qMode is required, while qX and qY default to 0 rather than the -1 used by the dialog
        /// methods. A call that omits them therefore sends zeros.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030052)]
        int ShowResultsBox([System.Runtime.InteropServices.In] int qMode, [System.Runtime.InteropServices.In] int qX = 0, [System.Runtime.InteropServices.In] int qY = 0);
        
        /// <summary>
        /// Takes the same optional -1 position pair as AssignAttendingDlg, UserAdminDlg and
        /// UserPreferenceDlg.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030053)]
        int SystemPreferenceDlg([System.Runtime.InteropServices.In] int qLeft = -1, [System.Runtime.InteropServices.In] int qTop = -1);
        
        /// <summary>
        /// The only void member apart from the put accessors, so it returns no status. A failing
        /// HRESULT still surfaces as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030054)]
        void Terminate();
        
        /// <summary>
        /// Another dialog method with the optional -1 position pair.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030056)]
        int UserAdminDlg([System.Runtime.InteropServices.In] int qLeft = -1, [System.Runtime.InteropServices.In] int qTop = -1);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030057)]
        int UserPreferenceDlg([System.Runtime.InteropServices.In] int qLeft = -1, [System.Runtime.InteropServices.In] int qTop = -1);
        
        /// <summary>
        /// The procedures travel as one BSTR. VirtualAddendum takes the same list plus report text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030058)]
        int VirtualReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strProcedures);
        
        /// <summary>
        /// strReportText is input only. Nothing but the int result comes back, so the caller keeps
        /// no handle on what was created.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030059)]
        int VirtualAddendum([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strProcedures, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportText);
        
        /// <summary>
        /// Put half of an indexed property: it shares DispId 0x6803006e with get_ActionEnabled,
        /// which is how COM pairs a put and a get on one member. nAction is the index and p1 is the
        /// new value, so in a call the value comes last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803006e)]
        void set_ActionEnabled([System.Runtime.InteropServices.In] short nAction, [System.Runtime.InteropServices.In] bool p1);
        
        /// <summary>
        /// Reads the value that set_ActionEnabled writes for the same nAction. The two DispIds must
        /// stay identical or the pair splits into separate members.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803006e)]
        bool get_ActionEnabled([System.Runtime.InteropServices.In] short nAction);
        
        /// <summary>
        /// Same put/get pairing as ActionEnabled, on its own DispId shared with get_ActionVisible.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803006d)]
        void set_ActionVisible([System.Runtime.InteropServices.In] short nAction, [System.Runtime.InteropServices.In] bool p1);
        
        /// <summary>
        /// Getter half of the ActionVisible pair. It takes only the index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803006d)]
        bool get_ActionVisible([System.Runtime.InteropServices.In] short nAction);
        
        /// <summary>
        /// Both ids are optional and default to empty strings at the call site. Their order is
        /// report id first, then section id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803006c)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AttendingID([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "", [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID = "");
        
        /// <summary>
        /// Takes the same pair of optional ids, in the same order, as get_AttendingID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803006b)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_Contributors([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "", [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID = "");
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030073)]
        int DictationWnd();
        
        /// <summary>
        /// The macro name is optional and is sent as an empty string when left out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003007c)]
        int InsertMacro([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strMacroName = "");
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030084)]
        int OrderListWnd();
        
        /// <summary>
        /// strFormat is a template string: the default holds two %…% placeholders, and a caller may
        /// pass its own format instead. Which placeholders are recognized is decided by the COM
        /// method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030064)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_PatientName([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFormat = "%patientLast%, %patientFirst%");
        
        /// <summary>
        /// The order argument is optional and defaults to empty. get_ReportStatus takes the same
        /// argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030062)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportIDEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrder = "");
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030089)]
        int ReportListWnd();
        
        /// <summary>
        /// Shares its DispId with set_ReportSelLength, so both reach one COM property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030061)]
        int get_ReportSelLength();
        
        /// <summary>
        /// The put side takes its value by ref with In and Out. The caller must pass a variable,
        /// not a literal, and that variable may hold a changed value after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030061)]
        void set_ReportSelLength([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref int p0);
        
        /// <summary>
        /// Same get/put pairing as ReportSelLength, here on DispId 0x68030060.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030060)]
        int get_ReportSelStart();
        
        /// <summary>
        /// Like set_ReportSelLength, it needs a variable and may write back into it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030060)]
        void set_ReportSelStart([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref int p0);
        
        /// <summary>
        /// The optional order string defaults to empty, matching get_ReportIDEx.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803005f)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportStatus([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrder = "");
        
        /// <summary>
        /// strPassword defaults to an empty string when omitted, and it is sent as a BSTR like the
        /// Logon password.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030090)]
        int SignCurrentReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPassword = "");
        
        /// <summary>
        /// All three arguments are optional. Section id comes before report id here, the reverse of
        /// get_AttendingID and get_Contributors, so positional calls must follow each method's own
        /// order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003009d)]
        int AudioToMP3([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID = "", [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "", [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strMP3File = "");
        
        /// <summary>
        /// Same argument order and defaults as AudioToMP3, with a WAV file path as the third
        /// argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003009e)]
        int AudioToWAV([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID = "", [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "", [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strWAVFile = "");
        
        /// <summary>
        /// A getter whose only argument is a ref string marked Optional with an empty default.
        /// Being by ref, the id the caller passes may be replaced by the COM method, and the count
        /// comes back as the int result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x6803009b)]
        int get_CountSections([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strReportID);
        
        /// <summary>
        /// bDeleteReport defaults to true, so a call that omits the flag sends true. DeleteReport
        /// mirrors this with bDeleteOrders.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x600300a3)]
        int DeleteOrder([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNum, [System.Runtime.InteropServices.In] bool bDeleteReport = true);
        
        /// <summary>
        /// Mirrors DeleteOrder: a call that omits bDeleteOrders sends true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x600300a4)]
        int DeleteReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID, [System.Runtime.InteropServices.In] bool bDeleteOrders = true);
        
        /// <summary>
        /// strSectionID is required and comes first, and strReportID is optional.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030096)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportTextEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "");
        
        /// <summary>
        /// Same arguments and order as get_ReportTextEx, reached through a different DispId and
        /// returning another BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030095)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportTextRTFEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "");
        
        /// <summary>
        /// The section index goes by value, along with an optional report id. The accepted index
        /// range is defined by the COM side, and get_CountSections gives the count for a report.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.InteropServices.DispId(0x68030093)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_SectionID([System.Runtime.InteropServices.In] int qSectionNdx, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID = "");
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x600300cb)]
        int SendToCorrectionist();
        
        /// <summary>
        /// All four arguments are in/out, so each must be a variable and each may hold a new value
        /// after the call. The short return is separate from them. Any meaning given to the two
        /// strings and two shorts is set by the COM method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030108)]
        short TalkStationOperation([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strOp1, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strOp2, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref short nOpCode1, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref short nOpCode2);
    };

    /// <summary>
    /// Same hidden dual flags as _CApplication. Its one member must keep the DispId and signature
    /// used by CButtonActionDescriptionClass.init.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.TypeLibTypeAttribute((short)0x10D0), System.Runtime.InteropServices.GuidAttribute("3061CF2C-9D4F-488F-AB2D-2549BA3CD490")]
    public interface _CButtonActionDescription
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x60030003)]
        void init([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string textLine);
    }

    /// <summary>
    /// Same flags. Its single method must stay identical to CSpeechMicClass.GetUserSMButtonInfo,
    /// which redeclares it with the same DispId.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.TypeLibTypeAttribute((short)0x10D0), System.Runtime.InteropServices.GuidAttribute("9615C4F7-3130-407B-A5FF-06E9D083334E")]
    public interface _CSpeechMic
    {
        /// <summary>
        /// The three short arguments are in-only and go by value. With a dual interface the call
        /// binds to the first vtable slot after the base interface methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0x6003000c)]
        BtnActionInfo GetUserSMButtonInfo([System.Runtime.InteropServices.In] short btnCode, [System.Runtime.InteropServices.In] short Shift, [System.Runtime.InteropServices.In] short talkMode);
    }
}
