/*
 * Declares the managed bindings for a COM audio component, with no logic of its own. SmAudioClass
 * is the creatable coclass and ISmAudio its dual interface. SmXAudioWAVEFORMATEX is the format
 * block that both of them pass to and from native code. The enums name the error HRESULTs,
 * transport states, control-device button events, LED states, resources, formats, settings and
 * event dispatch IDs used by those calls. Constructing SmAudioClass with new activates the native
 * object by its CLSID, and every member call is forwarded by the runtime to that object. Failure
 * HRESULTs come back to managed callers as exceptions.
 */
namespace SMAUDIOLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport plus the Guid makes new SmAudioClass() create the native object through COM by
    /// this CLSID. ClassInterfaceType.None means no class interface is generated, so callers work
    /// through the implemented interfaces. The ComSourceInterfaces string is double-null terminated
    /// as the attribute requires, and it names the outgoing event interface that
    /// _DSmAudioEvents_Event exposes to managed code as subscribable events.
    /// </summary>
    [Guid("B55AA133-EF20-4BFB-9550-6051D317C0D6"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("SMAUDIOLib._DSmAudioEvents\0\0")]
    public class SmAudioClass : ISmAudio, SmAudio, _DSmAudioEvents_Event, IAudioDevice
    {
        /// <summary>
        /// Every extern member in this class has the same InternalCall/Runtime pairing. It has no
        /// managed body: the runtime dispatches the call to the matching slot of the wrapped COM
        /// object. With the default signature rewriting, a failure HRESULT is thrown as an
        /// exception instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void Initialize();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void Deinitialize();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void ActivateControlDevice();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeactivateControlDevice();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void NewFile();
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OpenFile([MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        public virtual extern void SaveFile();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SaveFileAs([MarshalAs(UnmanagedType.BStr)] string NewFileName);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CloseFile();
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Play();
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void PlayFromTo(int From, int To);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void PlayList([MarshalAs(UnmanagedType.Struct)] object PlayList);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        public virtual extern void Stop();
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Record();
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FastForward();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void FastRewind();
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DeleteFromTo(int From, int To);
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UndoLastDelete();
        [DispId(0x2a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void WindFromTo(int From, int To);
        [DispId(0x2f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool get_IsResourceAvailable([In] SmXAudioResource enResource);
        [DispId(0x31), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RecordPause();
        [DispId(0x33), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RecordSpokenInstruction();
        [DispId(0x36), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12)]
        public virtual extern SMAUDIOLib.SmXAudioWAVEFORMATEX get_CustomAudioFormat();
        [DispId(0x36), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12)]
        public virtual extern void set_CustomAudioFormat([In] ref SMAUDIOLib.SmXAudioWAVEFORMATEX pVal);
        [DispId(0x3a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12)]
        public virtual extern bool get_ControlDeviceButtons(SmXAudioControlDevice ControlSource);
        [DispId(0x3a), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_ControlDeviceButtons(SmXAudioControlDevice ControlSource, [In] bool pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(60), TypeLibFunc((short) 12)]
        public virtual extern void FileEncrypted(ref bool pVal);
        [DispId(0x3d), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool get_DeviceSettings(SmXDeviceSettings Settings);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3d), TypeLibFunc((short) 12)]
        public virtual extern void set_DeviceSettings(SmXDeviceSettings Settings, [In] bool pVal);
        [DispId(0x3e), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetLED(int LEDNumber, SmXLEDColor color, SmXLEDBlinkFrequency frequency);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetRecordingDevice([MarshalAs(UnmanagedType.BStr), In] string user, [MarshalAs(UnmanagedType.BStr), In] string deviceName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPlaybackDevice([MarshalAs(UnmanagedType.BStr), In] string user, [MarshalAs(UnmanagedType.BStr), In] string deviceName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ConfigureRecordingDevice([MarshalAs(UnmanagedType.BStr), In] string Settings);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ConfigurePlaybackDevice([MarshalAs(UnmanagedType.BStr), In] string Settings);
    }

    /// <summary>
    /// This struct mirrors the field order and widths of WAVEFORMATEX and adds an inline 100-byte
    /// tail. With Pack=4 the fields sit at offsets 0, 2, 4, 8, 12, 14 and 16, cbExtra starts at 18,
    /// and the total of 118 bytes is padded to 120. Reordering fields or changing Pack shifts these
    /// offsets and corrupts every exchange with native code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), Guid("B55AA13D-EF20-4BFB-9550-6051D317C0D6")]
    public struct SmXAudioWAVEFORMATEX
    {
        /// <summary>
        /// For PCM, the format tag is 1.
        /// </summary>
        public short wFormatTag;
        public short nChannels;
        /// <summary>
        /// As a worked example, 16 kHz mono 16-bit PCM gives nBlockAlign = 1 * 16 / 8 = 2 and
        /// nAvgBytesPerSec = 16000 * 2 = 32000. The fields are signed C# types of the same widths
        /// as the native unsigned ones, so values above the signed range appear negative here.
        /// </summary>
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        /// <summary>
        /// cbSize counts the extra format bytes that follow, which this struct can only hold in the
        /// fixed 100-byte cbExtra buffer.
        /// </summary>
        public short cbSize;
        /// <summary>
        /// ByValArray with SizeConst=100 embeds exactly 100 bytes inline in the native layout, not
        /// a pointer. The managed array is only the carrier for those bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=100)]
        public byte[] cbExtra;
    }

    /// <summary>
    /// The members are HRESULTs written as signed 32-bit ints. The caught exception's HResult
    /// property can be compared with (int) of a member.
    /// </summary>
    [Guid("B55AA135-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioError
    {
        smxaudOK = 0,
        /// <summary>
        /// These four values are the standard COM codes E_POINTER, E_NOTIMPL, E_INVALIDARG and
        /// E_FAIL. The runtime may raise them as NullReferenceException, NotImplementedException
        /// and ArgumentException, and as COMException for E_FAIL, rather than as a plain
        /// COMException.
        /// </summary>
        smxaudPOINTER = -2147467261,
        smxaudNOTIMPL = -2147467263,
        smxaudINVALIDARG = -2147024809,
        smxaudFAIL = -2147467259,
        /// <summary>
        /// A positive HRESULT means success, so this value is never thrown. Through these
        /// signatures it is also indistinguishable from smxaudOK, because the runtime discards
        /// success codes.
        /// </summary>
        smxaudFALSE = 1,
        /// <summary>
        /// The component-specific failures are negative, which means their severity bit is set. Any
        /// of them is therefore raised as an exception.
        /// </summary>
        smxaudNotInitialized = -2147218943,
        smxaudIncorrectState = -2147218942,
        smxaudCouldNotStartPlayback = -2147218941,
        smxaudCouldNotCreateNewSoundFile = -2147218940,
        smxaudCouldNotOpenSoundFile = -2147218939,
        smxaudCouldNotSaveSoundFile = -2147218938,
        smxaudNoSoundCard = -2147218937,
        smxaudOutOfMemory = -2147217944,
        smxaudFileNotFound = -2147217943,
        smxaudOutOfRange = -2147217942,
        smxaudInvalidFile = -2147217941,
        smxaudWaveOutputDevicesInUse = -2147217940,
        smxaudWaveInputDevicesInUse = -2147217939,
        smxaudWaveInputDevicesUnsuitable = -2147217938,
        smxaudWaveOutputDevicesUnsuitable = -2147217937,
        smxaudNothingToUndo = -2147217936,
        smxaudFileExists = -2147217935,
        smxaudPathNotFound = -2147217934,
        smxaudFileReadOnly = -2147217933,
        smxaudFileInUse = -2147217932,
        smxaudUnsupportedFileFormat = -2147217931,
        smxaudUnsupportedWaveFormat = -2147217930,
        smxaudDriveWriteProtected = -2147217929,
        smxaudMCIUnspecific = -2147217928,
        smxaudDriverNotInstalled = -2147217927,
        smxaudInternal = -2147216946,
        smxaudUnexpected = -2147216945,
        smxaudDiskspaceWarning = -2147218934,
        smxaudOutOfDiskspace = -2147218936,
        smxaudRealtimeViolation = -2147218935,
        smxaudFailureStop = -2147218932,
        smxaudIncorrectUsage = -2147218930,
        smxaudNoMoreData = -2147218929,
        smxaudSpokenInstructionsNotSupported = -2147218928,
        smxaudNoLicense = -2147218927,
        smxaudNoAudioCodec = -2147218926,
        smxaudWindowsMediaNotInstalled = -2147218925,
        smxaudInvalidPassword = -2147218924,
        smxaudNotSupported = -2147218923
    }

    [Guid("B55AA136-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioControlDevice
    {
        smxaudSpeechMike = 1,
        smxaudFootControl = 2
    }

    /// <summary>
    /// Each button has a pair of values: the pressed value is odd and the released value is the
    /// next integer. For example, 13 is fast-forward pressed and 14 is fast-forward released, so
    /// value % 2 == 1 tells press from release.
    /// </summary>
    [Guid("B55AA137-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioControlDeviceEvent
    {
        smxaudStopPressed = 1,
        smxaudStopReleased = 2,
        smxaudPlayPressed = 3,
        smxaudPlayReleased = 4,
        smxaudRecordPressed = 5,
        smxaudRecordReleased = 6,
        smxaudInsertPressed = 7,
        smxaudInsertReleased = 8,
        smxaudEOLPressed = 9,
        smxaudEOLReleased = 10,
        smxaudFastRewindPressed = 11,
        smxaudFastRewindReleased = 12,
        smxaudFastForwardPressed = 13,
        smxaudFastForwardReleased = 14,
        smxaudPriorityPressed = 15,
        smxaudPriorityReleased = 16,
        smxaudCommandPressed = 17,
        smxaudCommandReleased = 18,
        smxaudPlayStopTogglePressed = 19,
        smxaudPlayStopToggleReleased = 20,
        smxaudTriggerPressed = 21,
        smxaudTriggerReleased = 22,
        smxaudDirectStopPressed = 23,
        smxaudDirectStopReleased = 24,
        smxaudDirectPlayPressed = 25,
        smxaudDirectPlayReleased = 26,
        smxaudDirectRecordPressed = 27,
        smxaudDirectRecordReleased = 28,
        smxaudDLSPressed = 29,
        smxaudDLSReleased = 30,
        /// <summary>
        /// The switch to hex literals does not break the sequence: 0x1f is 31, continuing directly
        /// after 30.
        /// </summary>
        smxaudDELPressed = 0x1f,
        smxaudDELReleased = 0x20,
        smxaudJogDialUpPressed = 33,
        smxaudJogdialUpReleased = 34,
        smxaudJogDialDownPressed = 35,
        smxaudJogDialDownReleased = 36,
        smxaudJogDialPressed = 0x25,
        smxaudJogDialReleased = 38,
        smxaudInsertRecordPressed = 39,
        smxaudInsertRecordReleased = 40,
        smxaudInstructionPressed = 0x29,
        smxaudInstructionReleased = 0x2a,
        smxaudFunction1Pressed = 0x2b,
        smxaudFunction1Released = 0x2c,
        smxaudFunction2Pressed = 0x2d,
        smxaudFunction2Released = 0x2e,
        smxaudFunction3Pressed = 0x2f,
        smxaudFunction3Released = 0x30,
        smxaudFunction4Pressed = 0x31,
        smxaudFunction4Released = 50,
        smxaudSmart1Pressed = 0x33,
        smxaudSmart1Released = 0x34,
        smxaudSmart2Pressed = 0x35,
        smxaudSmart2Released = 0x36,
        smxaudFunPressed = 0x37,
        smxaudFunReleased = 0x38
    }

    [Guid("B55AA13B-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioLEDState
    {
        smxaudDefault = 0,
        smxaudStop = 1,
        smxaudPlay = 2,
        smxaudFastForward = 3,
        smxaudFastRewind = 4,
        smxaudRecordInsert = 5,
        smxaudRecordOverwrite = 6,
        smxaudRecordPauseInsert = 7,
        smxaudRecordPauseOverwrite = 8,
        smxaudCmd = 9,
        smxaudCmdPause = 10
    }

    /// <summary>
    /// The values are the keys passed to get_IsResourceAvailable. The small values skip 4 and 5,
    /// and the large values should be used only through their names.
    /// </summary>
    [Guid("B55AA13A-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioResource
    {
        smxaudPSPMCIAudioDriver = 0,
        smxaudPSPMCIControlDriver = 1,
        smxaudAudioInputDevice = 2,
        smxaudAudioOutputDevice = 3,
        smxaudSpeechMikePro = 6,
        smxaudSpeechMikeProUSB = 7,
        smxaudFootControlUSBAdapter = 8,
        smxaudSpeechMikeClassicUSBInternational = 9,
        smxaudSpeechMikeClassicUSBAmerican = 10,
        smxaudSpeechMikeClassicInternational = 11,
        smxaudSpeechMikeClassicAmerican = 12,
        smxaudVECFootControlUSB = 13,
        smxaudDVIFootControlUSB = 14,
        smxaudSpeechMikeProUSBBarcode = 15,
        smxaudSpeechMikeClassicUSBBarcodeInternational = 0x10,
        smxaudSpeechMikeClassicUSBBarcodeAmerican = 0x11,
        smxaudFootControlUSB = 0x12,
        smxaudDPM2 = 0x13,
        smxaudSpeechMikeII = 20,
        smxaudControlDevice = 0x15,
        smxaudDPM9220 = 604244241,
        smxaudDPM9250 = 606210321,
        smxaudDPM9350_00 = 612763921,
        smxaudDPM9350_52 = 612829457,
        smxaudDPM9400_00 = 616040721,
        smxaudDPM9400_52 = 616106257,
        smxaudDTS9750 = 638978321,
        smxaudDPM9450_00 = 619317521,
        smxaudDPM9450_52 = 619383057,
        smxaudDPM9360_00 = 613419281,
        smxaudDPM9360_52 = 613484817,
        smxaudDPM9850_00 = 645531921,
        smxaudDPM9850_52 = 645597457,
        smxaudDPM5610_00 = 367659281,
        smxaudDPM5610_52 = 367724817,
        smxaudSPM2_5260 = 344721681,
        smxaudSPM2_5262 = 344852753,
        smxaudSPM2_5270 = 345377041,
        smxaudSPM2_5272 = 345508113,
        smxaudSPM2_5274 = 345639185,
        smxaudSPM2_5276 = 345770257,
        smxaudSPM2_5280 = 346032401,
        smxaudSPM2_5282 = 346163473,
        smxaudSPM2_5284 = 346294545,
        smxaudDPM3_9500 = 622594321,
        smxaudDPM3_9520 = 623905041,
        smxaudDPM3_9600 = 629147921,
        smxaudDPM3_9620 = 630458641,
        smxaudDPM3_9370 = 614074641,
        smxaudFSW_2330 = 152701201
    }

    [Guid("B55AA144-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioFormat
    {
        smxUnspecified = 0,
        smxSpeechMagicDefault = 1,
        smxSystemDefault = 2,
        smxCustomAudioFormat = 3,
        smxCELPFB = 100,
        smxCELP = 101,
        smxLPCBB = 102,
        smxPCM16Bit16kHzMono = 103,
        smxPCM16Bit11025HzMono = 104,
        smxPCM16Bit8kHzMono = 105,
        smxPCM16Bit22050HzMono = 106,
        smxCELP8kHzMono = 0x6b,
        smxSTANDARDPLAY = 0x6c,
        smxLONGPLAYmobile = 0x6d,
        smxGSM610_11025HzMono = 110,
        smxGSM610_8kHzMono = 111,
        smxIMAADPCM4Bit8kHzMono = 0x70,
        smxCCITTALaw8Bit8kHzMono = 0x71,
        smxCCITTuLaw8Bit8kHzMono = 0x72,
        smxQUALITYPLAY = 0x73,

        // Name the text area uses for the same format
        smAudioType16BitsPCM = smxPCM16Bit16kHzMono
    }

    /// <summary>
    /// These values are the keys for the indexed get_DeviceSettings and set_DeviceSettings
    /// accessors.
    /// </summary>
    [Guid("B55AA141-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXDeviceSettings
    {
        smxaudBarcodeString = 1,
        smxaudControlDirectMode = 2
    }

    /// <summary>
    /// This is the only enum here without a Guid. It lists the dispatch IDs 1 through 11 by which
    /// the event interface identifies its events.
    /// </summary>
    public enum SmXDSmAudioEventDispIds
    {
        DISPID_EVENT_AUD_CONTROLDEVICE = 1,
        DISPID_EVENT_AUD_EOS = 2,
        DISPID_EVENT_AUD_ERROR = 3,
        DISPID_EVENT_AUD_RECORDMODE = 4,
        DISPID_EVENT_AUD_SOUNDLENGTH = 5,
        DISPID_EVENT_AUD_SOUNDPOSITION = 6,
        DISPID_EVENT_AUD_STATE = 7,
        DISPID_EVENT_AUD_VOLUME = 8,
        DISPID_EVENT_AUD_DOWNLOADLENGTH = 9,
        DISPID_EVENT_AUD_SPOKENINSTRUCTION = 10,
        DISPID_EVENT_AUD_BARCODE = 11
    }

    [Guid("B55AA13C-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXFileType
    {
        smxaudDictation = 0,
        smxaudSpecialInstruction = 1
    }

    [Guid("B55AA134-EF20-4BFB-9550-6051D317C0D6")]
    public enum SmXAudioState
    {
        smxStop = 1,
        smxPlayback = 2,
        smxFastForward = 3,
        smxFastRewind = 4,
        smxRecord = 5,
        smxNoSoundFile = 6,
        smxVORStop = 7,
        smxRecordPause = 8,
        smxRecordSpokenInstruction = 9,

        // Names the text area uses for the same audio states
        stop = smxStop,
        play = smxPlayback,
        fast_forward = smxFastForward,
        fast_rewind = smxFastRewind,
        record = smxRecord,
        record_standby = smxRecordPause
    }

    /// <summary>
    /// TypeLibType 0x1040 combines FDual and FDispatchable. With no InterfaceType attribute, the
    /// interface is treated as dual. Calls through this interface bind to vtable slots in
    /// declaration order, so members must not be reordered, inserted or removed here. The order of
    /// members in SmAudioClass does not affect the binding.
    /// </summary>
    [Guid("B55AA131-EF20-4BFB-9550-6051D317C0D6"), TypeLibType((short) 0x1040), ComImport]
    public interface ISmAudio
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void Initialize();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void Deinitialize();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ActivateControlDevice();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DeactivateControlDevice();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void NewFile();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void OpenFile([MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void SaveFile();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void SaveFileAs([MarshalAs(UnmanagedType.BStr)] string NewFileName);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CloseFile();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        void Play();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        void PlayFromTo(int From, int To);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PlayList([MarshalAs(UnmanagedType.Struct)] object PlayList);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        void Record();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        void FastForward();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void FastRewind();
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DeleteFromTo(int From, int To);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        void UndoLastDelete();
        [DispId(0x2a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void WindFromTo(int From, int To);
        [DispId(0x2f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_IsResourceAvailable([In] SmXAudioResource enResource);
        [DispId(0x31), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RecordPause();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x33)]
        void RecordSpokenInstruction();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x36), TypeLibFunc((short) 12)]
        SmXAudioWAVEFORMATEX get_CustomAudioFormat();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x36), TypeLibFunc((short) 12)]
        void set_CustomAudioFormat([In] ref SmXAudioWAVEFORMATEX pVal);
        [DispId(0x3a), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_ControlDeviceButtons(SmXAudioControlDevice ControlSource);
        [TypeLibFunc((short) 12), DispId(0x3a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_ControlDeviceButtons(SmXAudioControlDevice ControlSource, [In] bool pVal);
        [DispId(60), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12)]
        void FileEncrypted(ref bool pVal);
        [TypeLibFunc((short) 12), DispId(0x3d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool get_DeviceSettings(SmXDeviceSettings Settings);
        [DispId(0x3d), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_DeviceSettings(SmXDeviceSettings Settings, [In] bool pVal);
        /// <summary>
        /// SetLED is the last slot of this interface. New members belong after it only if the
        /// native interface adds them there too.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3e)]
        void SetLED(int LEDNumber, SmXLEDColor color, SmXLEDBlinkFrequency frequency);
    }
}
