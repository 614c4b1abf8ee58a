/*
 * Declares the managed view of a COM dispatch interface, with delegate types that copy the shape
 * of many of its members and three enums of numbered states and buttons. A COM caller reaches each
 * interface member through IDispatch by its DispId, so the ids decide which method runs, not the
 * order of declaration. Parameters marked ref travel both ways, so a receiver can change the value
 * and the change goes back to the caller. Strings cross the boundary as BSTRs. The enums give
 * names to small integer codes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TalkStation
{
    /// <summary>
    /// ComImport means the runtime never builds this type itself and knows it only by the Guid.
    /// InterfaceIsIDispatch means every call goes through Invoke with a DispId rather than through
    /// a vtable slot. FNonExtensible states that the dispatch implementation offers only the
    /// members listed here.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("F3972C36-909D-4CE7-918F-9CB056C0A61B")]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface __CApplication
    {
        /// <summary>
        /// PreserveSig keeps each void signature as written, with no HRESULT-to-exception rewrite.
        /// InternalCall marks members whose bodies come from the runtime, which is why none is
        /// written. Every member below carries the same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        void ActionIssued([In] short nAction);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void AppStateChanged([In][Out] ref int qAppState);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void DictationMode([In][Out] ref bool bMode);

        /// <summary>
        /// Both key values are by reference, so a receiver can change KeyCode or Shift and the
        /// caller sees the new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void KeyDown([In][Out] ref short KeyCode, [In][Out] ref short Shift);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void KeyPress([In][Out] ref short KeyAscii);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        void KeyUp([In][Out] ref short KeyCode, [In][Out] ref short Shift);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        void ReportStateChanged([In][Out] ref int qReportState);

        /// <summary>
        /// This member has its own DispId, separate from ReportStateChanged. It adds a report id
        /// string, and the string and the state are both writable by the receiver.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        void ReportStateChangedEx([In][Out] ref int qReportState, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strReportID);

        /// <summary>
        /// All four values are by reference: three BSTRs and an int id. The receiver can rewrite
        /// any of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        void SpeechCommand([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRule, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strPhrase, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strParsed, [In][Out] ref int qCmdID);

        /// <summary>
        /// Unlike KeyDown, both values are passed in by value, so any change a receiver makes is
        /// not sent back.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        void SpeechMicButtonDown([In] short buttonCode, [In] short Shift);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        void SpeechMicButtonUp([In] short buttonCode, [In] short Shift);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        void SignOffOccurrence();

        /// <summary>
        /// This string is in-only, and its DispId, 21, is the highest in the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(21)]
        void TalkStationEventAction([In][MarshalAs(UnmanagedType.BStr)] string strAction);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(14)]
        void StopDictationOccurrence();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        void StartDictationOccurrence();

        /// <summary>
        /// The order list arrives as one BSTR, passed in only. ClearOccurrence and
        /// DiscardOccurrence take the same shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(16)]
        void SendToCorrectionistOccurrence([In][MarshalAs(UnmanagedType.BStr)] string orderList);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(17)]
        void LostFocusOccurrence();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(18)]
        void HasFocusOccurrence();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(19)]
        void ClearOccurrence([In][MarshalAs(UnmanagedType.BStr)] string orderList);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        void DiscardOccurrence([In][MarshalAs(UnmanagedType.BStr)] string orderList);

        /// <summary>
        /// This member is declared last but has DispId 12. Declaration order and dispatch ids do
        /// not follow each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        void WindowStateChanged([In][Out] ref short WindowState);
    }

    /// <summary>
    /// Each delegate must keep exactly the parameter list and ref modifiers of the matching
    /// interface member, or binding the handler fails at runtime.
    /// </summary>
    // (The TypeLibType(FHidden) the type library gives the delegates is left off: C# takes it only on classes, structs, enums and interfaces.)
    [ComVisible(false)]
    public delegate void __CApplication_ActionIssuedEventHandler([In] short nAction);

    [ComVisible(false)]
    public delegate void __CApplication_AppStateChangedEventHandler([In][Out] ref int qAppState);

    /// <summary>
    /// A handler that assigns to bMode changes the caller's variable, just as in the matching
    /// interface member.
    /// </summary>
    [ComVisible(false)]
    public delegate void __CApplication_DictationModeEventHandler([In][Out] ref bool bMode);

    [ComVisible(false)]
    public delegate void __CApplication_HasFocusOccurrenceEventHandler();

    [ComVisible(false)]
    public delegate void __CApplication_KeyDownEventHandler([In][Out] ref short KeyCode, [In][Out] ref short Shift);

    [ComVisible(false)]
    public delegate void __CApplication_KeyPressEventHandler([In][Out] ref short KeyAscii);

    [ComVisible(false)]
    public delegate void __CApplication_KeyUpEventHandler([In][Out] ref short KeyCode, [In][Out] ref short Shift);

    [ComVisible(false)]
    public delegate void __CApplication_LostFocusOccurrenceEventHandler();

    [ComVisible(false)]
    public delegate void __CApplication_ReportStateChangedEventHandler([In][Out] ref int qReportState);

    [ComVisible(false)]
    public delegate void __CApplication_SignOffOccurrenceEventHandler();

    [ComVisible(false)]
    public delegate void __CApplication_SpeechMicButtonDownEventHandler([In] short buttonCode, [In] short Shift);

    [ComVisible(false)]
    public delegate void __CApplication_SpeechMicButtonUpEventHandler([In] short buttonCode, [In] short Shift);

    [ComVisible(false)]
    public delegate void __CApplication_StartDictationOccurrenceEventHandler();

    [ComVisible(false)]
    public delegate void __CApplication_StopDictationOccurrenceEventHandler();

    [ComVisible(false)]
    public delegate void __CApplication_WindowStateChangedEventHandler([In][Out] ref short WindowState);

    /// <summary>
    /// The values are implicit and start at zero, so tsStartUp is 0, tsDictation is 2 and
    /// tsAssignAttending is 11. Inserting or reordering a member changes the number every later
    /// name stands for.
    /// </summary>
    [Guid("0B8922AA-3249-11D4-863E-0050DA569959")]
    public enum tsAppStates
    {
        tsStartUp,
        tsLogon,
        tsDictation,
        tsOrders,
        tsReports,
        tsCoding,
        tsMammo,
        tsMacro,
        tsUserAdmin,
        tsUserPrefs,
        tsSysPrefs,
        tsAssignAttending
    }

    /// <summary>
    /// The values are implicit from zero: tsBtnCCButton is 0 and tsBtnRecord is 6.
    /// </summary>
    [Guid("0B8922AC-3249-11D4-863E-0050DA569959")]
    public enum tsButtonCodes
    {
        tsBtnCCButton,
        tsBtnLetterEnd,
        tsBtnFFwd,
        tsBtnFRwd,
        tsBtnInsert,
        tsBtnPSToggle,
        tsBtnRecord
    }

    /// <summary>
    /// The values are implicit from zero: tsNothing is 0, tsSigned is 3 and tsDirty is 4. Adding a
    /// member before tsDirty would renumber it.
    /// </summary>
    [Guid("0B8922AB-3249-11D4-863E-0050DA569959")]
    public enum tsReportStates
    {
        tsNothing,
        tsOpened,
        tsSaved,
        tsSigned,
        tsDirty
    }
}
