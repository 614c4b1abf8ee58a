/*
 * Declares two managed views of a COM context server so .NET code can drive it. Each view is a
 * separate interface identifier with an identical member list. A caller casts a COM object to
 * context_server___v0 or context_server___v1, which asks the object for the matching GUID. It then
 * sets patient, study, user and display properties and calls methods such as
 * PerformUserValidation, LaunchApplication and the display-list methods. Every call is forwarded
 * by the runtime to the COM object with no managed logic in between, and nothing here enforces an
 * order of calls. Because neither interface names an InterfaceType, the runtime treats both as
 * dual, so declaration order fixes each member's vtable slot and must match the server.
 */
namespace allaro
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID is the interface identifier. Casting a runtime-callable wrapper to this type issues
    /// QueryInterface for it, and the cast throws InvalidCastException if the object does not
    /// answer for this IID. ComImport marks the type as defined in COM rather than implemented in
    /// .NET. With no InterfaceTypeAttribute the default InterfaceIsDual applies. Early-bound calls
    /// therefore go through vtable slots taken in declaration order, while the DispIds identify
    /// members to IDispatch callers.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("8FA0973A-0D61-11D3-9971-0060B086F989")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface context_server___v0
    {
        
        /// <summary>
        /// The getter and setter both carry DispId 1745027083 because COM keys one property by one
        /// DISPID and tells get from set by invoke kind. Different ids would split it into two
        /// members for late-bound callers. In the vtable the getter slot comes before the setter
        /// slot, matching declaration order. The setter's In marks the int as copied to the server
        /// only. No range check is made here, so zero or a negative count is passed unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        int NumberOfXMonitors { [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// Same shape as the X count, with the next-lower DispId. Property ids in this first block
        /// run down by one from 1745027083 to 1745027072, one per property. A new member needs an
        /// id not already used anywhere in the interface, including 1745027086 and 1745027091 to
        /// 1745027093 further down.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        int NumberOfYMonitors { [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// A plain 32-bit int passed through in both directions. Which screen a given value selects
        /// is decided by the server, not by anything in this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        int ScreenToCentreOn { [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// This is the first string property. On get, the BStr return marshalling turns the
        /// server's BSTR into a managed string and frees the BSTR. On set, the In string is copied
        /// into a new BSTR for the call. A null managed string travels as a null BSTR, whereas an
        /// empty string travels as an allocated zero-length BSTR, so the server can receive the two
        /// as different values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        string FontName { [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// FontSize crosses as an int while the neighbouring IconSize is a string. Changing either
        /// type means the managed signature no longer matches the server's vtable entry, and
        /// early-bound calls would then pass the wrong kind of value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        int FontSize { [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// Follows the same get and set BSTR rules as FontName. The text is passed through without
        /// any parsing or checking on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        string IconSize { [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Get and set share DispId 1745027077. Each read is a separate call across the COM
        /// boundary that yields a fresh managed string. Two reads can therefore differ if the
        /// server changed the value in between.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        string StudyId { [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Same BSTR shape as StudyId. Nothing in this interface links PatientId, StudyId and
        /// AccessionNumber to one another, so keeping the three consistent is the caller's
        /// responsibility.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        string PatientId { [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// ApplicationName and LaunchApplication are separate members, and LaunchApplication takes
        /// no argument. Any link between the name set here and what is launched therefore lies
        /// inside the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        string ApplicationName { [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// A string in both directions with DispId 1745027074. It sits directly above password in
        /// both DispId order and vtable order, and that adjacency must be kept for slot positions
        /// to stay correct.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        string UserName { [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Declared in lower case, unlike its neighbours. Early-bound calls reach the member by
        /// slot position and signature only, so the casing has no effect on which server entry is
        /// called. It is held and marshalled as an ordinary string and BSTR, exactly like the other
        /// text properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        string password { [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// An int rather than a bool, so any 32-bit value reaches the server unconverted and no
        /// mapping to true or false happens on the managed side. It carries the lowest property
        /// DispId in the interface, 1745027072, and ends the first property block.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        int AlwaysOnTopFlag { [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// Method DispIds start here at 1610809356. The method takes no arguments and returns
        /// nothing, so this call passes in no data and reports no result. Because PreserveSig is
        /// not set, a failing HRESULT from the server surfaces as a COMException, which is the only
        /// failure signal the caller gets.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809356)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PerformUserValidation();
        
        /// <summary>
        /// Same no-argument, void shape as PerformUserValidation, with DispId 1610809357. A failure
        /// is raised as a COMException from the returned HRESULT. Callers that must keep running
        /// after a failed launch need to catch it around this call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809357)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LaunchApplication();
        
        /// <summary>
        /// StudyStatus appears between the methods with DispId 1745027086, out of sequence with the
        /// first property block. Early-bound calls depend on its vtable position after
        /// LaunchApplication, so moving it up beside the other properties would shift every later
        /// slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        string StudyStatus { [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// The four display-list methods use the consecutive DispIds 1610809359 to 1610809362,
        /// skipping 1610809358. None of them passes data in or out. The interface offers no way to
        /// read the list back, so its contents can be checked only through the server's own
        /// behaviour.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809359)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetDisplayList();
        
        /// <summary>
        /// Receives no arguments, so the call itself cannot say what to add; whatever entry results
        /// is determined on the server side. Like the other void methods, a failing HRESULT arrives
        /// as a COMException.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809360)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddToDisplayList();
        
        /// <summary>
        /// A void method with no arguments and DispId 1610809361. It exchanges no data through the
        /// call, and failure is reported only as an exception raised from the HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809361)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StudyRead();
        
        /// <summary>
        /// The last display-list method, with DispId 1610809362. It sits immediately before
        /// get_LastAction in the vtable, so inserting a member between them would move the
        /// LastAction slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809362)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDisplayList();

        /// <summary>
        /// IndexerName gives this parameterized property the metadata name LastAction instead of
        /// Item. Each of the four strings is both In and Out: the caller's current value goes
        /// across as a BSTR, and whatever the server leaves in it is copied back into the caller's
        /// variable. Check the bool result before relying on the returned strings. There is only a
        /// getter, so LastAction cannot be assigned. Its four slots line up with the four
        /// parameters of DoAction.
        /// </summary>
        // LastAction getter: C# allows no ref parameters on an indexer, so it is declared as the get_LastAction method an indexer compiles to (same slot).
        [System.Runtime.InteropServices.DispIdAttribute(1745027093)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool get_LastAction([System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm1, [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm2, [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm3, [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm4);
        
        /// <summary>
        /// DispIds in this final block run downward: 1745027093 for LastAction, 1745027092 here,
        /// and 1745027091 for BrokerDSN. Get and set follow the same BSTR rules as StudyId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        string AccessionNumber { [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Passed as a BSTR with no validation on the managed side. A null string reaches the
        /// server as a null BSTR and an empty string as a zero-length one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        string BrokerDSN { [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// All four strings are In BSTRs, copied to the server only, so changes the server makes to
        /// them are never seen by the caller. This differs from get_LastAction, whose four matching
        /// parameters are ref and copied back. A null argument crosses as a null BSTR. The method
        /// returns void, so failure arrives as a COMException. Its DispId 1610809366 leaves
        /// 1610809363 to 1610809365 unused in this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809366)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoAction([System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm1, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm2, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm3, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm4);
    }
    
    /// <summary>
    /// Same member list, signatures and DispIds as context_server___v0, but under a different GUID,
    /// so it names a separate COM interface. A cast to this type succeeds only if the object
    /// answers QueryInterface for this IID, whether or not the v0 cast works. The two managed types
    /// are unrelated, so a reference of one cannot be assigned to the other. An edit to one
    /// declaration has to be repeated by hand in the other.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F5512A68-DF03-11D3-9E84-00500464D743")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface context_server___v1
    {
        
        /// <summary>
        /// As in v0, getter and setter share one DispId and occupy adjacent vtable slots. Slot
        /// order here is checked against the server's interface for this GUID, not against v0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        int NumberOfXMonitors { [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// Int passed unchanged in both directions, with DispId 1745027082 shared by get and set.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        int NumberOfYMonitors { [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// A pass-through int. Any meaning of particular values is decided by the server object
        /// answering for this IID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        int ScreenToCentreOn { [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// BSTR marshalling as in v0. The managed string is copied in on set, and the server's BSTR
        /// is converted and freed on get.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        string FontName { [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Must stay an int to match the vtable entry. The string-typed IconSize follows it
        /// directly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        int FontSize { [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// String property, with text passed through without parsing on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        string IconSize { [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Each read is a separate cross-boundary call returning a new managed string, just as
        /// through v0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        string StudyId { [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Nothing here ties PatientId to the study identifiers. Consistency between them rests
        /// with the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        string PatientId { [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Kept separate from LaunchApplication, which takes no argument in this interface either.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        string ApplicationName { [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027075)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// DispId 1745027074 and vtable position directly above password, the same as in v0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        string UserName { [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Lower-case name, as in v0. Only slot position and signature matter for early-bound
        /// calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        string password { [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Any 32-bit value crosses unconverted. This is the lowest property DispId, ending the
        /// first block.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        int AlwaysOnTopFlag { [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        set; }
        
        /// <summary>
        /// No arguments and no return value. A failing HRESULT becomes a COMException.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809356)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PerformUserValidation();
        
        /// <summary>
        /// Void, no arguments. Failure is reported only through the exception raised from the
        /// HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809357)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LaunchApplication();
        
        /// <summary>
        /// Out-of-sequence DispId 1745027086 and a slot after LaunchApplication, both matching v0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        string StudyStatus { [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// First of four consecutive display-list DispIds. None of the four passes data, and the
        /// list cannot be read back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809359)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResetDisplayList();
        
        /// <summary>
        /// The call itself carries no data, so what gets added is determined by the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809360)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddToDisplayList();
        
        /// <summary>
        /// Void with no arguments, DispId 1610809361.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809361)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StudyRead();
        
        /// <summary>
        /// Ends the display-list group directly before get_LastAction in the vtable.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809362)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowDisplayList();

        /// <summary>
        /// Same in/out behaviour as the LastAction indexer in context_server___v0: values in the
        /// caller's variables go in, and the server's values are copied back.
        /// </summary>
        // LastAction getter: C# allows no ref parameters on an indexer, so it is declared as the get_LastAction method an indexer compiles to (same slot).
        [System.Runtime.InteropServices.DispIdAttribute(1745027093)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool get_LastAction([System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm1, [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm2, [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm3, [System.Runtime.InteropServices.InAttribute()]
        [System.Runtime.InteropServices.OutAttribute()]
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        ref string prm4);
        
        /// <summary>
        /// Part of the final, downward-running DispId block, which starts at 1745027093 for
        /// LastAction.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        string AccessionNumber { [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// String passed without validation. Null and empty strings can reach the server as
        /// different BSTRs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        string BrokerDSN { [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.In()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }
        
        /// <summary>
        /// Four In-only strings, copied to the server and never back. Failure surfaces as a
        /// COMException. The ref-based get_LastAction above has the matching four slots for reading
        /// values back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809366)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoAction([System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm1, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm2, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm3, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string prm4);
    }
}
