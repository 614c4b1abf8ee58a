/*
 * Declares the managed view of a COM dual interface, so that .NET code can drive an unmanaged
 * audio component through methods and get/set properties. No member has a managed body. Each one
 * is marked InternalCall and carries a DispId, so the runtime forwards the call into the COM
 * object's vtable, and late-bound clients reach the same member by dispatch ID instead. All state,
 * such as the open file, the position or the current settings, lives inside the COM object and is
 * only read or changed through these accessors. No member uses PreserveSig, so a failure HRESULT
 * from the object is raised as a managed exception rather than returned.
 */
namespace SMAUDIOLib
{
    /// <summary>
    /// The GUID is the interface ID the runtime passes to QueryInterface when a COM wrapper is cast
    /// to ISmAudio. It must match the component's interface or the cast throws
    /// InvalidCastException. ComImport marks the type as implemented in unmanaged code. TypeLibType
    /// 4160 is TypeLibTypeFlags.FDual (64) plus FDispatchable (4096), so the interface is reachable
    /// both by vtable calls and through IDispatch. Vtable slots follow declaration order after the
    /// IDispatch methods. Reordering, inserting or removing a member shifts every later slot, and
    /// calls then land on the wrong native method.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("F7D5B250-AE31-11D4-88B0-0008C7691C18")]
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute((short)4160)]
    public interface ISmAudio
    {
        
        /// <summary>
        /// InternalCall means no managed body exists, and the runtime's COM stub routes the call to
        /// the first custom vtable slot. DispId 1 is the ID a late-bound caller passes to
        /// IDispatch.Invoke to reach the same operation.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        void Initialize();
        
        /// <summary>
        /// Sits in the slot right after Initialize. Like every member here, it turns a failure
        /// HRESULT into an exception, so the caller never sees a return code.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        void Deinitialize();
        
        /// <summary>
        /// No arguments cross the interop boundary, so the whole effect of this call happens inside
        /// the COM object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        void ActivateControlDevice();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        void DeactivateControlDevice();
        
        /// <summary>
        /// Parameterless like the transport calls further down. The interface passes nothing that
        /// says which file or format to use, so those come from state the component already holds,
        /// such as NewFileType.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        void NewFile();
        
        /// <summary>
        /// FileName is marshaled as a BSTR. The marshaler allocates a BSTR copy of the managed
        /// string for the call and frees it afterwards, and a null string goes across as a null
        /// BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        void OpenFile([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        void SaveFile();
        
        /// <summary>
        /// NewFileName follows the same BSTR rules as OpenFile: the component receives its own
        /// temporary copy, and null is passed as a null BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        void SaveFileAs([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string NewFileName);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        void CloseFile();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        void Play();
        
        /// <summary>
        /// Both bounds are signed 32-bit ints passed by value. Nothing on the managed side checks
        /// them, so a From greater than To, or negative values, reach the component unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        void PlayFromTo(int From, int To);
        
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT. For example, an
        /// int[] becomes a SAFEARRAY of VT_I4 inside the VARIANT, a string becomes VT_BSTR, and
        /// null becomes VT_EMPTY. Which shapes are accepted is decided by the component.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        void PlayList([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object PlayList);
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        void Stop();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        void Record();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        void FastForward();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        void FastRewind();
        
        /// <summary>
        /// Takes the same unchecked int pair as PlayFromTo, so the interface does not prevent
        /// reversed or out-of-range bounds.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        void DeleteFromTo(int From, int To);
        
        /// <summary>
        /// Takes no arguments. IsSomethingToUndo, declared further down, is a read-only bool that
        /// can be read before calling this.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(19)]
        void UndoLastDelete();
        
        /// <summary>
        /// A property's DispId appears on the property and again on each accessor with the same
        /// value. IDispatch callers therefore use one ID, with DISPATCH_PROPERTYGET or
        /// DISPATCH_PROPERTYPUT, to reach the getter or the setter.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        bool AudioFeedback
        {
            // TypeLibFunc value 12 is TypeLibFuncFlags.FBindable (4) plus FRequestEdit (8),
            // carried over from the type library. These flags are metadata only and do not change
            // how the call is marshaled.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(20)]
            get;
            // [In] marks the implicit value parameter as input-only. A bool in this interface
            // crosses as a COM VARIANT_BOOL, where true is -1 and false is 0.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(20)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The enum crosses as its underlying integer. An integer cast to SmXAudioFormat that names
        /// no defined member is still forwarded, because nothing checks it on the managed side.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(21)]
        SMAUDIOLib.SmXAudioFormat AudioFormat
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(21)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            // Unlike the getter, this setter has no TypeLibFunc flags. The difference is only in
            // metadata; the call is forwarded the same way.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(21)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// A plain int in both directions that maps to a 32-bit COM LONG. The setter forwards any
        /// value, including negatives, and the unit and valid range belong to the component.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(22)]
        int AutoBackspaceInterval
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(22)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(22)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Imported as a C# indexer because the COM property takes parameters. IndexerName gives it
        /// the metadata name DefaultControlDeviceHandling. C# code writes audio[someEvent,
        /// someSource], while late-bound callers use DispId 23 with the two enum arguments. In the
        /// setter, the bool value is passed after both index arguments.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerNameAttribute("DefaultControlDeviceHandling")]
        [global::System.Runtime.InteropServices.DispIdAttribute(23)]
        bool this
        [global::SMAUDIOLib.SmXAudioControlDeviceEvent ControlDeviceEvent, global::SMAUDIOLib.SmXAudioControlDevice ControlSource]
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(23)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(23)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// An int getter/setter pair with no managed range check, like the other int properties
        /// here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(24)]
        int EOSTime
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(24)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(24)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Only a getter is declared, so assigning FileModified from C# does not compile.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(25)]
        bool FileModified
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(25)]
            get;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(26)]
        string FileName
        {
            // The returned BSTR is copied into a new managed string and the marshaler frees the
            // native BSTR, so the caller holds only the managed copy. A null BSTR comes back as
            // null.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(26)]
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The setter passes any int straight through. Clamping or rejecting values, if any
        /// happens, is done by the component and shows up as an exception from the setter.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(27)]
        int GlobalPlaybackSpeed
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(27)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(27)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(28)]
        int GlobalTone
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(28)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(28)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Has the same int shape and unchecked setter as GlobalPlaybackSpeed and GlobalTone.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(29)]
        int GlobalWaveVolume
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(29)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(29)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Typed as object but marshaled as an IDispatch pointer in both directions. The getter
        /// wraps the returned pointer in a runtime callable wrapper, or yields null for a null
        /// pointer. The setter hands the component an IDispatch for whatever object is assigned.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(30)]
        object ISmCorrection
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(30)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(30)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }
        
        /// <summary>
        /// Read-only enum. Unlike most getters here it carries no TypeLibFunc flags, which affects
        /// type-library metadata only.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        SMAUDIOLib.SmXAudioError LastError
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(31)]
            get;
        }
        
        /// <summary>
        /// An int pair like NotificationIntervalPosLen and NotificationIntervalDownloadLen below;
        /// each maps to a COM LONG with no managed validation.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(32)]
        int NotificationIntervalAudio
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(32)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(32)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(33)]
        int NotificationIntervalPosLen
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(33)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(33)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Both accessors lack TypeLibFunc flags. The bool still crosses as VARIANT_BOOL, the same
        /// as in the flagged properties.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(34)]
        bool OpenTempCopy
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(34)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(34)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The enum value is forwarded as its integer in both directions, with no check against the
        /// defined members.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(35)]
        SMAUDIOLib.SmXRecordMode RecordMode
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(35)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(35)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only: only a getter is declared, with no TypeLibFunc flags.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        int SoundLength
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(36)]
            get;
        }
        
        /// <summary>
        /// Unlike SoundLength, this has a setter. The interface itself does not keep an assigned
        /// value within 0..SoundLength; any int is forwarded.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        int SoundPosition
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(37)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(37)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only enum. Each read is a fresh call into the component, so two reads can return
        /// different values if the component changes state between them.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(38)]
        SMAUDIOLib.SmXAudioState State
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(38)]
            get;
        }
        
        /// <summary>
        /// Another unchecked int getter/setter pair mapped to a COM LONG.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(39)]
        int VORLevel
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(39)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(39)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(40)]
        int WindingSpeed
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(40)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(40)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only bool with no TypeLibFunc flags. Each read re-queries the component rather than
        /// returning a cached managed value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(41)]
        bool IsSomethingToUndo
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(41)]
            get;
        }
        
        /// <summary>
        /// Uses the same From/To int pair, with no managed checks, as PlayFromTo and DeleteFromTo.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(42)]
        void WindFromTo(int From, int To);
        
        /// <summary>
        /// Read-only int with no setter declared.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(43)]
        int DownloadLength
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(43)]
            get;
        }
        
        /// <summary>
        /// Read-only bool. Like DownloadLength, it is queried afresh on each access.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(44)]
        bool IsDownloadComplete
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(44)]
            get;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(45)]
        int NotificationIntervalDownloadLen
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(45)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(45)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// A settable bool. Its DispId 46 and its position here fix both its IDispatch ID and its
        /// vtable slot.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(46)]
        bool OpenReadOnly
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(46)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(46)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// SpecialName with a get_ prefix makes this the getter of a parameterized COM property. C#
        /// cannot declare named properties that take arguments, so callers call the method
        /// directly, e.g. audio.get_IsResourceAvailable(resource). No set_ counterpart exists, so
        /// the property is read-only.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.DispIdAttribute(47)]
        bool get_IsResourceAvailable([global::System.Runtime.InteropServices.InAttribute()] SMAUDIOLib.SmXAudioResource enResource);
        
        /// <summary>
        /// The int crosses unchanged in both directions. The interface does not limit it to any
        /// port range.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(48)]
        int GlobalFootControlSerialPort
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(48)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(48)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(49)]
        void RecordPause();
        
        /// <summary>
        /// Enum-typed getter/setter pair. The setter forwards the integer value of whatever
        /// SmXAudioLEDState is assigned.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(50)]
        SMAUDIOLib.SmXAudioLEDState LEDState
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(50)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(50)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(51)]
        void RecordSpokenInstruction();
        
        /// <summary>
        /// Marshaled as a VARIANT both ways. The getter converts the returned VARIANT to a managed
        /// object, e.g. a SAFEARRAY becomes an array and VT_EMPTY becomes null. The setter wraps
        /// the assigned object in a VARIANT, following the same rules as PlayList.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(52)]
        object SpokenInstructionList
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(52)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(52)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Enum getter/setter pair forwarded as an integer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(53)]
        SMAUDIOLib.SmXFileType NewFileType
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(53)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(53)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Exposed as a get_ method rather than a C# property because the matching setter takes the
        /// struct by reference. It shares DispId 54 with set_CustomAudioFormat and returns the
        /// struct by value, so the caller gets its own copy.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.DispIdAttribute(54)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        SMAUDIOLib.SmXAudioWAVEFORMATEX get_CustomAudioFormat();
        
        /// <summary>
        /// ref passes a pointer to the caller's struct, and [In] asks the marshaler to copy the
        /// data only inward. Callers must pass a variable, not a temporary, because of the ref.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        [global::System.Runtime.InteropServices.DispIdAttribute(54)]
        void set_CustomAudioFormat([global::System.Runtime.InteropServices.InAttribute()] ref SMAUDIOLib.SmXAudioWAVEFORMATEX pVal);
        
        /// <summary>
        /// Settable bool crossing as VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(55)]
        bool HandsFreeMode
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(55)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(55)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        [global::System.Runtime.InteropServices.DispIdAttribute(56)]
        bool AcousticRecordStandbyIndication
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(56)]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(56)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Settable bool with the same shape and flags as HandsFreeMode and
        /// AcousticRecordStandbyIndication above.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(57)]
        bool RecordStandbyAfterNewFile
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(57)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            get;
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [global::System.Runtime.InteropServices.DispIdAttribute(57)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Getter of a parameterized bool property indexed by the control-device enum. It shares
        /// DispId 58 with set_ControlDeviceButtons.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.DispIdAttribute(58)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        bool get_ControlDeviceButtons(SMAUDIOLib.SmXAudioControlDevice ControlSource);
        
        /// <summary>
        /// The index argument comes first and the new value last, matching the COM rule that a
        /// property-put value is the final parameter. Swapping them would misplace the arguments on
        /// the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        [global::System.Runtime.InteropServices.DispIdAttribute(58)]
        void set_ControlDeviceButtons(SMAUDIOLib.SmXAudioControlDevice ControlSource, [global::System.Runtime.InteropServices.InAttribute()] bool pVal);
        
        /// <summary>
        /// Write-only: only a setter is declared, so reading Password from C# does not compile, and
        /// the value cannot be read back through this interface. The assigned string crosses as a
        /// temporary BSTR copy.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(59)]
        string Password
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(59)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Declared as a method with ref bool rather than as a property, so the result comes back
        /// by writing into the caller's variable. Declare a bool, pass it with ref, and read it
        /// after the call. The value travels as VARIANT_BOOL in both directions.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(60)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        void FileEncrypted(ref bool pVal);
        
        /// <summary>
        /// Getter of a parameterized bool keyed by SmXDeviceSettings. It shares DispId 61 with
        /// set_DeviceSettings, so each setting is read by passing its enum value.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.DispIdAttribute(61)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        bool get_DeviceSettings(SMAUDIOLib.SmXDeviceSettings Settings);
        
        /// <summary>
        /// The setting key is passed first and the bool value last, the same order as
        /// set_ControlDeviceButtons.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        [global::System.Runtime.InteropServices.DispIdAttribute(61)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(12)))]
        void set_DeviceSettings(SMAUDIOLib.SmXDeviceSettings Settings, [global::System.Runtime.InteropServices.InAttribute()] bool pVal);
        
        /// <summary>
        /// All three arguments are passed by value. The two enums cross as their integer values,
        /// and LEDNumber is an unchecked int.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(62)]
        void SetLED(int LEDNumber, SMAUDIOLib.SmXLEDColor color, SMAUDIOLib.SmXLEDBlinkFrequency frequency);
    }
}
