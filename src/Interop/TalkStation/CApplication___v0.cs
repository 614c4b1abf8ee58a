/*
 * Declares the managed view of a COM interface identified by the GUID below, so a COM object can
 * be cast to it and driven from C#. No managed code implements it: ComImport plus InternalCall
 * hand every call to the runtime, which forwards it to the COM object, turns a failing HRESULT
 * into an exception, and returns the declared value as the native out-retval. There is no
 * InterfaceType attribute, so the interface is dual by default. Early-bound calls therefore use
 * vtable slots in declaration order, while late-bound callers use the DispIds, and both must match
 * the server's type library. Strings cross as BSTR and bool as VARIANT_BOOL, and nothing is shared
 * or cached on the managed side.
 */
namespace Interop.TalkStation
{
    // Summary:
    //     Runtime callable wrapper generated for interface CApplication___v0
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("0B8922A8-3249-11D4-863E-0050DA569959")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public interface CApplication___v0
    {
        /// <summary>
        /// Getter and setter share one DispId; a late-bound caller tells them apart by invoke kind,
        /// while early binding gives them two vtable slots, getter first. Only the getter's return
        /// carries an explicit BStr attribute, but the setter's string still crosses as BSTR,
        /// because that is the default for strings on COM interfaces.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027123)]
        string ActiveSectionID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027123)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027123)]set; }
        /// <summary>
        /// The 16-bit short limits values to -32768 through 32767, so a wider int has to be
        /// narrowed by the caller before assignment.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027122)]
        short ActiveSectionIndex { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027122)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027122)]set; }
        /// <summary>
        /// C# bool marshals here as VARIANT_BOOL, so true crosses as -1 and false as 0, not as a
        /// 4-byte Win32 BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027121)]
        bool AllowLogOff { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027121)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027121)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027120)]
        bool AlwaysOnTop { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027120)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027120)]set; }
        /// <summary>
        /// Read-only: only a getter slot exists in the vtable. Adding a setter here would insert a
        /// slot and shift every member declared after it, breaking early-bound calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027119)]
        int AppState { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027119)]get; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027118)]
        string AssessmentCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027118)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027118)]set; }
        /// <summary>
        /// Read-only string. Unlike AssessmentCode above, this property has no setter, so assigning
        /// it will not compile.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027117)]
        string AssessmentDescription { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027117)]get; }
        /// <summary>
        /// The DispIds in this run are not contiguous: 1745027116 is skipped. Each id has to equal
        /// the server's value exactly, so gaps must not be closed by renumbering.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027115)]
        bool AutoCreateTempOrders { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027115)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027115)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027114)]
        bool AutoSaveReports { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027114)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027114)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027113)]
        bool ContinuousReco { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027113)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027113)]set; }
        /// <summary>
        /// Read-only count returned as a 32-bit int. Nothing in managed code ties it to the ICD9
        /// indexer's range, so a caller that loops on it relies on the server keeping the two
        /// consistent.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027111)]
        int CountICD9s { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027111)]get; }
        /// <summary>
        /// Read-only count, like CountICD9s. Any bound it sets for get_Order's index is enforced,
        /// if at all, by the server, and an out-of-range failure would surface as an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027110)]
        int CountOrders { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027110)]get; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027109)]
        bool DictationMode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027109)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027109)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027108)]
        bool DigitalDictation { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027108)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027108)]set; }
        /// <summary>
        /// ErrorDescription, ErrorNumber and ErrorSource are all getter-only. They are ordinary COM
        /// properties, separate from the exceptions the runtime raises for failing HRESULTs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027107)]
        string ErrorDescription { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027107)]get; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027106)]
        int ErrorNumber { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027106)]get; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027105)]
        string ErrorSource { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027105)]get; }
        /// <summary>
        /// One of four lower-case geometry properties (height, left, top, width). Each assignment
        /// is a separate COM call, whereas Move below passes all four values in a single call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027104)]
        int height { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027104)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027104)]set; }
        /// <summary>
        /// IndexerName makes the C# indexer appear in metadata as the property ICD9, which matches
        /// the COM name. Callers write obj[i], and because there is no setter, assigning through
        /// the indexer does not compile.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ICD9")]
        [System.Runtime.InteropServices.DispIdAttribute(1745027103)]
        string this[[System.Runtime.InteropServices.In] int qIndex] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027103)]get; }
        /// <summary>
        /// Names keep their COM spelling, including lower case. Renaming would not change the
        /// DispId or slot, but it would break late-bound callers that look members up by name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027100)]
        int left { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027100)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027100)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027099)]
        bool Microphone { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027099)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027099)]set; }
        /// <summary>
        /// Plain int on both accessors. The valid range is not checked on the managed side.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027098)]
        int MonitorToShowOn { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027098)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027098)]set; }
        /// <summary>
        /// NumberOfXMonitors and NumberOfYMonitors are independent read/write ints, each with its
        /// own DispId and pair of slots.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027097)]
        int NumberOfXMonitors { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027097)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027097)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027096)]
        int NumberOfYMonitors { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027096)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027096)]set; }
        /// <summary>
        /// A parameterized property exposed as a method. Its signature, one int returning a string,
        /// equals that of the ICD9 indexer, and C# cannot declare a second indexer with that
        /// signature, so callers write get_Order(i).
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027095)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_Order([System.Runtime.InteropServices.In] int qIndex);
        /// <summary>
        /// Parameterized read-only property keyed by a string instead of an index. The argument is
        /// marshaled as BSTR and only passed in.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027094)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_OrderStatus([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumber);
        /// <summary>
        /// Read/write string. The setter's attributes span two lines, but the accessor is the same
        /// as the single-line ones above.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027093)]
        string PatientID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027093)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027093)]
            set; }
        /// <summary>
        /// The lower-case name is kept as declared. It is a plain read/write BSTR property.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027092)]
        string recallInterval { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027092)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027092)]
            set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027091)]
        string RecommendationCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027091)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027091)]
            set; }
        /// <summary>
        /// Read-only counterpart beside the read/write RecommendationCode; it has no setter slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027090)]
        string RecommendationDescription { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027090)]get; }
        /// <summary>
        /// Read-only. Parameterized lookups of report identifiers go through get_ReportIDEx, which
        /// has a different DispId and slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027088)]
        string ReportID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027088)]get; }
        /// <summary>
        /// Read-only int. Its values are not enumerated anywhere in managed code, so callers
        /// compare raw numbers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027087)]
        int ReportState { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027087)]get; }
        /// <summary>
        /// ReportText and ReportTextRTF are separate read/write properties with their own DispIds.
        /// Setting one is a different COM call from setting the other.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027086)]
        string ReportText { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027086)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027086)]
            set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027085)]
        string ReportTextRTF { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027085)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027085)]
            set; }
        /// <summary>
        /// Read/write string. Logon also takes a server string as its own argument, and that
        /// argument is passed per call without going through this property.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027083)]
        string Server { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027083)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027083)]
            set; }
        /// <summary>
        /// ShowActions, ShowHeader and ShowTSReco are independent VARIANT_BOOL properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027082)]
        bool ShowActions { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027082)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027082)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027081)]
        bool ShowHeader { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027081)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027081)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027080)]
        bool ShowTSReco { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027080)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027080)]set; }
        /// <summary>
        /// Read/write string. Any set of accepted values is enforced only by the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027079)]
        string Side { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027079)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027079)]
            set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027078)]
        string SiteCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027078)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027078)]
            set; }
        /// <summary>
        /// Together with left, width and height, this makes up the four geometry ints.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027077)]
        int top { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027077)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027077)]set; }
        /// <summary>
        /// Read/write VARIANT_BOOL, like the other flags.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027076)]
        bool Visible { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027076)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027076)]set; }
        /// <summary>
        /// Getter-only string; there is no setter slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027074)]
        string WAVFileName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027074)]get; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027073)]
        int width { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027073)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027073)]set; }
        /// <summary>
        /// Plain int. No enumeration constrains the values passed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027072)]
        int WindowState { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027072)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027072)]set; }
        /// <summary>
        /// This DispId sits well outside the descending run above it. Vtable position follows
        /// declaration order, not DispId order, so sorting members by id would break early binding.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027163)]
        string UserID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027163)]get; }

        /// <summary>
        /// A parameterized read/write property split into methods. set_ and get_ share one DispId,
        /// and p1 is the value being assigned. The setter is declared first, so it takes the
        /// earlier vtable slot, and swapping the two lines would misroute early-bound calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027182)]
        void set_ActionEnabled([System.Runtime.InteropServices.In] short nAction, [System.Runtime.InteropServices.In] bool p1);
        /// <summary>
        /// Getter half of the ActionEnabled pair. The action number is a 16-bit short, matching the
        /// setter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027182)]
        bool get_ActionEnabled([System.Runtime.InteropServices.In] short nAction);
        /// <summary>
        /// Same layout as ActionEnabled: the setter comes first and shares the DispId with its
        /// getter, and p1 carries the new value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027181)]
        void set_ActionVisible([System.Runtime.InteropServices.In] short nAction, [System.Runtime.InteropServices.In] bool p1);
        [System.Runtime.InteropServices.DispIdAttribute(1745027181)]
        bool get_ActionVisible([System.Runtime.InteropServices.In] short nAction);
        /// <summary>
        /// Both arguments are optional, so omitting either passes the empty-string default shown.
        /// Both are strings, so swapping them compiles silently, and named arguments make the order
        /// explicit.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027180)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AttendingID([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID);
        /// <summary>
        /// Same parameter shape and order as get_AttendingID, report first and section second.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027179)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_Contributors([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID);
        /// <summary>
        /// Write-only: only a setter is declared, so reading this property from C# will not
        /// compile, and the vtable holds a single slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027177)]
        string DefaultSectionID { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027177)]set; }
        /// <summary>
        /// Read/write string whose setter attributes run onto the next line.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027176)]
        string Department { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027176)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027176)]
            set; }
        /// <summary>
        /// The optional format defaults to a template made of two percent-delimited tokens joined
        /// by a comma and a space. Omitting the argument passes that exact string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027172)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_PatientName([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue("%patientLast%, %patientFirst%"), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strFormat);
        /// <summary>
        /// The single optional argument defaults to an empty string when omitted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027170)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportIDEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrder);
        /// <summary>
        /// The getter and setter for selection length are separate methods sharing one DispId, with
        /// the getter declared first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027169)]
        int get_ReportSelLength();
        /// <summary>
        /// The value is passed by reference as in/out, so the caller supplies an assignable int. C#
        /// lets COM callers drop ref, in which case a temporary receives any value the callee
        /// writes back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027169)]
        void set_ReportSelLength([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref int p0);
        /// <summary>
        /// Same get/set layout as the ReportSelLength pair, getter first.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027168)]
        int get_ReportSelStart();
        /// <summary>
        /// A by-reference in/out int, like set_ReportSelLength, so the caller's variable may be
        /// overwritten on return.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027168)]
        void set_ReportSelStart([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref int p0);
        /// <summary>
        /// The optional string defaults to empty when omitted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027167)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportStatus([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrder);
        /// <summary>
        /// The report id is an optional in/out by-reference string, so the callee may write a value
        /// back into the caller's variable. The section count is the int return value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027227)]
        int get_CountSections([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strReportID);
        /// <summary>
        /// The section id is required and comes first, while the report id is optional and second.
        /// That order is the reverse of get_AttendingID and get_Contributors, and a swap between
        /// them compiles without error.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027222)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportTextEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID);
        /// <summary>
        /// RTF counterpart of get_ReportTextEx with identical parameter order and optionality.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027221)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ReportTextRTFEx([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID);
        /// <summary>
        /// The first argument is an int position and the second an optional report id. Any limit on
        /// the position is checked by the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027219)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_SectionID([System.Runtime.InteropServices.In] int qSectionNdx, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID);
        /// <summary>
        /// FocusState and IntegrationState are read/write VARIANT_BOOL properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027278)]
        bool FocusState { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027278)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027278)]set; }
        [System.Runtime.InteropServices.DispIdAttribute(1745027277)]
        bool IntegrationState { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027277)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027277)]set; }
        /// <summary>
        /// Read-only string; there is no setter slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027276)]
        string TalkVersion { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] [System.Runtime.InteropServices.DispIdAttribute(1745027276)]get; }
        /// <summary>
        /// The DispIds in this group are out of numeric order (1745027278, 1745027277, 1745027276,
        /// 1745027279, 1745027280). Declaration order alone fixes the slots, and it must stay as
        /// written.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027279)]
        bool HasTempOrder { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027279)]get; }
        /// <summary>
        /// Read/write VARIANT_BOOL, and the last property before the methods.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1745027280)]
        bool IMPAXStudyNavigationSync { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027280)]get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][System.Runtime.InteropServices.DispIdAttribute(1745027280)]set; }

        /// <summary>
        /// The int is the COM out-retval, not the HRESULT; a failing HRESULT arrives as an
        /// exception instead. All order numbers travel in one string, whose separator format is not
        /// defined here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809396)]
        int AddOrders([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumbers);
        /// <summary>
        /// Both coordinates default to -1 when omitted. A caller passing only one gets -1 for the
        /// other.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809397)]
        int AssignAttendingDlg([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qLeft, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qTop);
        /// <summary>
        /// Takes no arguments and returns an int out-retval.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809400)]
        int CloseCurrentReport();
        /// <summary>
        /// Takes no arguments, like CloseCurrentReport, but has a separate DispId and slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809403)]
        int DiscardCurrentReport();
        [System.Runtime.InteropServices.DispIdAttribute(1610809404)]
        int EditMacros();
        /// <summary>
        /// bAutoLogoff defaults to false, so LogOff() and LogOff(false) make the same call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809406)]
        int LogOff([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)] bool bAutoLogoff);
        /// <summary>
        /// All three strings are required, and the password crosses as a plain BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809407)]
        int Logon([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strUserID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPassword, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strServer);
        /// <summary>
        /// Sets four ints in one call, in the fixed order left, top, width, height.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809408)]
        int Move([System.Runtime.InteropServices.In] int qLeft, [System.Runtime.InteropServices.In] int qTop, [System.Runtime.InteropServices.In] int qWidth, [System.Runtime.InteropServices.In] int qHeight);
        /// <summary>
        /// NewReport, OpenReport and SetOrders each take a single BSTR, so the compiler cannot flag
        /// a call to the wrong one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809409)]
        int NewReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumbers);
        /// <summary>
        /// Takes exactly one order number as a string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809415)]
        int OpenReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumber);
        /// <summary>
        /// Takes no arguments. Its result is the int out-retval.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809420)]
        int SaveCurrentReport();
        /// <summary>
        /// Same shape as AddOrders and NewReport: one string in, one int out.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809425)]
        int SetOrders([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNumbers);
        /// <summary>
        /// qMode is required, while qX and qY each default to 0 when omitted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809426)]
        int ShowResultsBox([System.Runtime.InteropServices.In] int qMode, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] int qX, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(0)] int qY);
        /// <summary>
        /// Uses the same -1 coordinate defaults as AssignAttendingDlg.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809427)]
        int SystemPreferenceDlg([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qLeft, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qTop);
        /// <summary>
        /// The only method here returning void. There is no out-retval, but a failing HRESULT still
        /// raises an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809428)]
        void Terminate();
        /// <summary>
        /// Optional coordinates default to -1.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809430)]
        int UserAdminDlg([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qLeft, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qTop);
        /// <summary>
        /// Same shape as UserAdminDlg, with a different DispId.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809431)]
        int UserPreferenceDlg([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qLeft, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(-1)] int qTop);
        /// <summary>
        /// Takes one required string of procedures.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809432)]
        int VirtualReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strProcedures);
        /// <summary>
        /// Both strings are required and positional: procedures come first, then report text.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809433)]
        int VirtualAddendum([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strProcedures, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportText);
        /// <summary>
        /// DictationWnd, OrderListWnd and ReportListWnd each take no arguments and return an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809459)]
        int DictationWnd();
        /// <summary>
        /// The optional macro name defaults to an empty string when omitted.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809468)]
        int InsertMacro([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strMacroName);
        /// <summary>
        /// Parameterless, with an int result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809476)]
        int OrderListWnd();
        /// <summary>
        /// Parameterless, with an int result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809481)]
        int ReportListWnd();
        /// <summary>
        /// The password is optional, so SignCurrentReport() passes the empty-string default rather
        /// than omitting the argument at the COM level.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809488)]
        int SignCurrentReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPassword);
        /// <summary>
        /// All three strings are optional, and the order is section, report, then output file.
        /// Supplying only a file path needs named arguments or explicit values for the first two.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809501)]
        int AudioToMP3([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strMP3File);
        /// <summary>
        /// WAV counterpart of AudioToMP3 with the same optional-argument order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809502)]
        int AudioToWAV([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strSectionID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(""), System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strWAVFile);
        /// <summary>
        /// bDeleteReport defaults to true, so DeleteOrder(x) behaves as DeleteOrder(x, true), and a
        /// caller wanting false must pass it explicitly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809507)]
        int DeleteOrder([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strOrderNum, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(true)] bool bDeleteReport);
        /// <summary>
        /// bDeleteOrders also defaults to true when omitted, mirroring DeleteOrder.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809508)]
        int DeleteReport([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strReportID, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(true)] bool bDeleteOrders);
        /// <summary>
        /// Parameterless, with an int result.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809547)]
        int SendToCorrectionist();
        /// <summary>
        /// All four arguments are in/out by reference: two strings and two 16-bit shorts. Every one
        /// of the caller's variables may be replaced on return, and the short return is separate
        /// from those outputs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809608)]
        short TalkStationOperation([System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strOp1, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string strOp2, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref short nOpCode1, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref short nOpCode2);
    }
}
